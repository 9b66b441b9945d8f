// Stand-ins for the Reign plug-in's phone services (message boxes, mail, store pages, sharing, the
// in-app store and the screen capture), written for this project from what its scripts call. Not
// the plug-in's code: nothing is shown, sent, sold or drawn; each call prints what the phone would
// show, on one line, and answers through its callback.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.IO.Hashing;
using System.Text;
using UnityEngine;

namespace Reign
{
    public enum MessageBoxTypes { YESNO }
    public enum MessageBoxResult { OK, CANCEL }

    public class MessageBoxOptions
    {
        public string OkButtonName = "Ok";
        public string CancelButtonText = "Cancel";
    }

    public static class MessageBoxManager
    {
        private static Action<MessageBoxResult> pending;

        /// <summary>
        /// Prints the box and waits for Answer.
        /// </summary>
        public static void Show(string title, string message, MessageBoxTypes type, MessageBoxOptions options, Action<MessageBoxResult> callback)
        {
            pending = callback;
            Console.WriteLine("[message box] " + title + " " + message + " [" + options.OkButtonName + " | " + options.CancelButtonText + "]");
        }

        /// <summary>
        /// The host's or a test's answer to the open box; false when none is open.
        /// </summary>
        public static bool Answer(MessageBoxResult result)
        {
            Action<MessageBoxResult> callback = pending;
            pending = null;
            if (callback != null)
                callback(result);
            return callback != null;
        }
    }

    public static class EmailManager
    {
        public static void Send(string to, string subject, string body)
        {
            Console.WriteLine("[mail] to " + to + ": " + subject);
        }
    }

    public enum MarketingStores { GOOGLE, Amazon, Samsung }

    public class MarketingDesc
    {
        public string Editor_URL;
        public string Win8_PackageFamilyName;
        public string WP8_AppID;
        public string iOS_AppID;
        public string BB10_AppID;
        public MarketingStores Android_MarketingStore;
        public string Android_GooglePlay_BundleID;
        public string Android_Amazon_BundleID;
        public string Android_Samsung_BundleID;
    }

    public static class MarketingManager
    {
        public static void OpenStoreForReview(MarketingDesc desc)
        {
            string bundle = desc.Android_MarketingStore == MarketingStores.GOOGLE ? desc.Android_GooglePlay_BundleID
                : desc.Android_MarketingStore == MarketingStores.Amazon ? desc.Android_Amazon_BundleID : desc.Android_Samsung_BundleID;
            Console.WriteLine("[store] review page of " + bundle + " on " + desc.Android_MarketingStore);
        }
    }

    public static class SocialManager
    {
        public static void Share(byte[] data, string dataFilename, string text, string title, string desc)
        {
            Texture2D image = new Texture2D(0, 0);
            Console.WriteLine("[share] " + title + ": " + text + (image.LoadImage(data) ? " (" + image.width + "x" + image.height + " image)" : " (no image)"));
        }
    }

    /// <summary>
    /// The in-app store: a buy answers unpaid, unless a test has set TestAnswersPaid.
    /// </summary>
    public static class InAppPurchaseManager
    {
        public static bool TestAnswersPaid;

        public static void Buy(string productID, Action<bool> callback)
        {
            Console.WriteLine("[in-app store] " + productID + ": " + (TestAnswersPaid ? "paid" : "not paid"));
            callback(TestAnswersPaid);
        }
    }
}

public static class ReignServices
{
    /// <summary>
    /// A renderer is not rebuilt: hands the callback a blank PNG of the screen's size.
    /// </summary>
    public static void CaptureScreenShot(Action<byte[]> callback)
    {
        MemoryStream png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        byte[] header = new byte[13];
        BinaryPrimitives.WriteInt32BigEndian(header, Screen.width);
        BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), Screen.height);
        header[8] = 8;
        WriteChunk(png, "IHDR", header);
        MemoryStream pixels = new MemoryStream();
        using (ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Fastest, true))
        {
            byte[] row = new byte[Screen.width + 1];
            for (int y = 0; y < Screen.height; y++)
                zlib.Write(row);
        }
        WriteChunk(png, "IDAT", pixels.ToArray());
        WriteChunk(png, "IEND", new byte[0]);
        callback(png.ToArray());
    }

    private static void WriteChunk(Stream png, string type, byte[] data)
    {
        byte[] word = new byte[4];
        BinaryPrimitives.WriteInt32BigEndian(word, data.Length);
        png.Write(word);
        byte[] typeAndData = new byte[4 + data.Length];
        Encoding.ASCII.GetBytes(type).CopyTo(typeAndData, 0);
        data.CopyTo(typeAndData, 4);
        png.Write(typeAndData);
        BinaryPrimitives.WriteUInt32BigEndian(word, Crc32.HashToUInt32(typeAndData));
        png.Write(word);
    }
}
