/*
 * Filter collection of file formats that splits its items into image and document lists on first
 * read and caches both lists until the next Add or AddRange.
 */
using System.Collections.Generic;

namespace SiteSeeker.Model
{
    public class FileFormatCollection : SearchFilterCollection<FileFormat>
    {
        private List<FileFormat> documentFormats;
        private List<FileFormat> imageFormats;

        public List<FileFormat> DocumentFormats
        {
            get
            {
                if (documentFormats == null)
                    PartitionFileFormats();

                return documentFormats;
            }
        }

        public List<FileFormat> ImageFormats
        {
            get
            {
                if (imageFormats == null)
                    PartitionFileFormats();

                return imageFormats;
            }
        }

        public bool ContainsImageFormats()
        {
            return this.ImageFormats.Count > 0;
        }

        public bool ContainsDocumentFormats()
        {
            return this.DocumentFormats.Count > 0;
        }

        /// <summary>
        /// These hide the base methods, so the caches are reset only when adding through a
        /// FileFormatCollection reference; adding through a base-typed reference leaves the old
        /// lists in place.
        /// </summary>
        public new void Add(FileFormat f)
        {
            this.documentFormats = null;
            this.imageFormats = null;
            base.Add(f);
        }

        public new void AddRange(IEnumerable<FileFormat> e)
        {
            this.documentFormats = null;
            this.imageFormats = null;
            base.AddRange(e);
        }

        private void PartitionFileFormats()
        {
            documentFormats = new List<FileFormat>();
            imageFormats = new List<FileFormat>();

            // Image formats are kept even when they are the any entry, while a non-image any entry
            // goes to neither list. For items Any, PDF and JPEG (image), documents hold PDF and
            // images hold JPEG.
            foreach (FileFormat f in this)
                if (f.IsImage)
                    imageFormats.Add(f);
                else if (!f.IsAny)
                    documentFormats.Add(f);
        }
    }
}
