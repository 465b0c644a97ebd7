// Stand-in for the device behind the Unity engine (UnityEngine), not the device: there is no
// renderer, so a screen capture is a blank PNG of the screen's size; and the Java bridge to Android
// prints each call with its arguments, a returned object standing for the call that made it.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class ScreenCapture
    {
        /// <summary>
        /// Unity captures at the end of the frame and saves a relative name under the persistent
        /// data path on mobile. This stub writes at once, relative to the working directory.
        /// </summary>
        public static void CaptureScreenshot(string filename)
        {
            // Each row is a filter byte (none) and black RGB pixels.
            byte[] rows = new byte[(Screen.width * 3 + 1) * Screen.height];
            MemoryStream pixels = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            {
                zlib.Write(rows, 0, rows.Length);
            }
            using (BinaryWriter png = new BinaryWriter(File.Create(filename)))
            {
                png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
                Chunk(png, "IHDR", BigEndian(Screen.width).Concat(BigEndian(Screen.height)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
                Chunk(png, "IDAT", pixels.ToArray());
                Chunk(png, "IEND", new byte[0]);
            }
        }

        static void Chunk(BinaryWriter png, string type, byte[] data)
        {
            byte[] typed = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            png.Write(BigEndian(data.Length));
            png.Write(typed);
            png.Write(BigEndian((int)Crc(typed)));
        }

        static byte[] BigEndian(int value)
        {
            return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        static uint Crc(byte[] bytes)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in bytes)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            return ~crc;
        }
    }

    public class AndroidJavaObject
    {
        readonly string description;

        public AndroidJavaObject(string className, params object[] args)
        {
            description = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Describe(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            // Unity's Call<T> also returns Java primitives and strings. This stub always returns
            // an AndroidJavaObject, so any other T throws InvalidCastException.
            return (T)(object)new AndroidJavaObject(Describe(methodName, args));
        }

        protected string Describe(string methodName, object[] args)
        {
            string call = description + "." + methodName + "(" + string.Join(", ", args) + ")";
            Console.WriteLine("android: " + call);
            return call;
        }

        public override string ToString()
        {
            return description;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            return (T)(object)new AndroidJavaObject(this + "." + fieldName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)(object)new AndroidJavaObject(Describe(methodName, args));
        }
    }
}
