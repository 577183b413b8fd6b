/*
 * File format filter whose IsImage flag decides, in FileFormatCollection, whether it is listed
 * among image formats or document formats.
 */
namespace SiteSeeker.Model
{
    /// <summary>
    /// Encapsulates a file format.
    /// </summary>
    public class FileFormat : SearchFilter
    {
        private const int anyID = 0;
        /// <summary>
        /// Empty uses the any id 0, so it reports IsAny and is left out of DocumentFormats unless
        /// it is marked as an image.
        /// </summary>
        public static new FileFormat Empty = new FileFormat(anyID, string.Empty, "[FILTER MISSING IN CONTEXT]", 0, false);

        public const int ImageID = 20;

        bool isImage;

        /// <summary>
        /// Constructor requires an ID and a human readable name.
        /// </summary>
        public FileFormat(int id, string key, string name, int nHits, bool isImage)
            : base(id, key, name, nHits)
        {
            this.IsImage = isImage;
        }

        public FileFormat(FileFormat fileFormat) : this(fileFormat.id, fileFormat.key, fileFormat.name, fileFormat.nDocs, fileFormat.isImage)
        {
        }

        public override int AnyID
        {
            get { return anyID; }
        }


        public bool IsImage
        {
            get { return isImage; }
            // Changing IsImage after a FileFormatCollection has partitioned its items does not
            // move the format between that collection's lists.
            set { isImage = value; }
        }
    }
}
