namespace WindowsFormsControlLibrary1.Example {
    using System;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Shows one Graph with the integers given on the command line, e.g. Example.exe 3 7 1 10.
    /// </summary>
    static class Program {
        [STAThread]
        static void Main(string[] args) {
            Graph graph = new Graph();
            graph.SetData(args.Select(int.Parse).ToArray());
            Form form = new Form { Text = "Graph", ClientSize = graph.Size };
            form.Controls.Add(graph);
            Application.Run(form);
        }
    }
}
