// Stand-in for the OpenNI 1.x .NET wrapper (OpenNI.net), which no package registry serves, and for
// the Kinect behind it. It holds only the members the viewer calls. In place of a sensor, each node
// of the config plays the raw recording named by its file attribute, relative to the config's
// folder: frames back to back, for Depth XRes*YRes little-endian 16-bit depths in millimetres, for
// Image XRes*YRes*3 bytes R, G, B.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace OpenNI
{
    public enum NodeType { Depth, Image }

    public class ScriptNode
    {
    }

    public struct MapOutputMode
    {
        public int XRes { get; set; }
        public int YRes { get; set; }
    }

    public class Context
    {
        private readonly Dictionary<NodeType, MapGenerator> nodes = new Dictionary<NodeType, MapGenerator>();

        /// <summary>
        /// Reads a config in the layout of OpenNI's samples config:
        /// OpenNI/ProductionNodes/Node[@type, @file]/Configuration/MapOutputMode[@xRes, @yRes].
        /// </summary>
        public static Context CreateFromXmlFile(string xmlFile, out ScriptNode scriptNode)
        {
            Context context = new Context();
            string folder = Path.GetDirectoryName(Path.GetFullPath(xmlFile));
            foreach (XElement node in XDocument.Load(xmlFile).Root.Element("ProductionNodes").Elements("Node"))
            {
                XElement mode = node.Element("Configuration").Element("MapOutputMode");
                MapOutputMode outputMode = new MapOutputMode { XRes = (int)mode.Attribute("xRes"), YRes = (int)mode.Attribute("yRes") };
                byte[] recording = File.ReadAllBytes(Path.Combine(folder, (string)node.Attribute("file")));
                NodeType type = (NodeType)Enum.Parse(typeof(NodeType), (string)node.Attribute("type"));
                context.nodes[type] = type == NodeType.Depth ? (MapGenerator)new DepthGenerator(outputMode, recording) : new ImageGenerator(outputMode, recording);
            }
            scriptNode = new ScriptNode();
            return context;
        }

        /// <summary>The node of the given type, or null when the config has none.</summary>
        public MapGenerator FindExistingNode(NodeType type)
        {
            MapGenerator node;
            nodes.TryGetValue(type, out node);
            return node;
        }

        /// <summary>Moves every node to its next frame, from the first again after the last.</summary>
        public void WaitAnyUpdateAll()
        {
            foreach (MapGenerator node in nodes.Values)
                node.frame = (node.frame + 1) % node.frameCount;
        }
    }

    public abstract class MapGenerator
    {
        private readonly IntPtr frames;
        private readonly int frameSize;
        internal readonly int frameCount;
        internal int frame;

        public MapOutputMode MapOutputMode { get; private set; }

        protected MapGenerator(MapOutputMode mode, byte[] recording, int bytesPerPixel)
        {
            MapOutputMode = mode;
            frameSize = mode.XRes * mode.YRes * bytesPerPixel;
            frameCount = recording.Length / frameSize;
            frames = Marshal.AllocHGlobal(recording.Length);
            Marshal.Copy(recording, 0, frames, recording.Length);
        }

        protected IntPtr MapPtr { get { return frames + frame * frameSize; } }

        public void GetMetaData(MapMetaData metaData)
        {
            metaData.XRes = MapOutputMode.XRes;
            metaData.YRes = MapOutputMode.YRes;
        }
    }

    public class DepthGenerator : MapGenerator
    {
        internal DepthGenerator(MapOutputMode mode, byte[] recording) : base(mode, recording, 2) { }

        /// <summary>The sensor's range, 10 m.</summary>
        public int DeviceMaxDepth { get { return 10000; } }
        public IntPtr DepthMapPtr { get { return MapPtr; } }

        public void GetMetaData(DepthMetaData metaData)
        {
            base.GetMetaData(metaData);
            metaData.DepthMapPtr = MapPtr;
        }
    }

    public class ImageGenerator : MapGenerator
    {
        internal ImageGenerator(MapOutputMode mode, byte[] recording) : base(mode, recording, 3) { }

        public IntPtr ImageMapPtr { get { return MapPtr; } }
    }

    public abstract class MapMetaData
    {
        public int XRes { get; set; }
        public int YRes { get; set; }
    }

    public class DepthMetaData : MapMetaData
    {
        public IntPtr DepthMapPtr { get; set; }
    }

    public class ImageMetaData : MapMetaData
    {
    }
}
