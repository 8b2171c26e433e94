/*
 * Gives typed access to bitmaps embedded in the assembly under the base name
 * Bravevia.Properties.Resources. Each property fetches its image through one shared
 * ResourceManager, by a name identical to the property's own.
 */
namespace Bravevia.Properties
{
    using System.Drawing;
    using System.Resources;

    /// <summary>
    /// The toolbar and menu images.
    /// </summary>
    internal static class Resources
    {
        private static readonly ResourceManager resourceManager = new ResourceManager("Bravevia.Properties.Resources", typeof(Resources).Assembly);

        private static Bitmap Get(string name)
        {
            // GetObject returns null for an unknown name, which the cast passes through as a null
            // Bitmap; a resource of another type fails the cast.
            return (Bitmap)resourceManager.GetObject(name);
        }

        /// <summary>
        /// Each string must match the resource name exactly, including case, as saveHS and
        /// openfolderHS show.
        /// </summary>
        internal static Bitmap saveHS { get { return Get("saveHS"); } }
        internal static Bitmap Help { get { return Get("Help"); } }
        internal static Bitmap AttachmentHS { get { return Get("AttachmentHS"); } }
        internal static Bitmap OpenSelectedItemHS { get { return Get("OpenSelectedItemHS"); } }
        internal static Bitmap DeleteHS { get { return Get("DeleteHS"); } }
        internal static Bitmap NewDocumentHS { get { return Get("NewDocumentHS"); } }
        internal static Bitmap ProtectSubdocumentHS { get { return Get("ProtectSubdocumentHS"); } }
        internal static Bitmap openfolderHS { get { return Get("openfolderHS"); } }
        internal static Bitmap CopyHS { get { return Get("CopyHS"); } }
        internal static Bitmap CutHS { get { return Get("CutHS"); } }
        internal static Bitmap PasteHS { get { return Get("PasteHS"); } }
        internal static Bitmap NewFolderHS { get { return Get("NewFolderHS"); } }
        internal static Bitmap RefreshDocViewHS { get { return Get("RefreshDocViewHS"); } }
        internal static Bitmap FindHS { get { return Get("FindHS"); } }
    }
}
