using System;
using System.IO;
using System.Windows.Forms;

namespace SolvoZa
{
    /// <summary>
    /// Приём одного перетаскиваемого файла с допустимым расширением
    /// </summary>
    public class FileDrop
    {
        private readonly string[] _extensions;

        /// <param name="extensions">Допустимые расширения файлов (с точкой, например ".xml")</param>
        public FileDrop(string[] extensions)
        {
            _extensions = extensions;
        }

        /// <summary>
        /// Файл, принятый при последнем входе перетаскивания, или null
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// Разрешает копирование, если перетаскивается ровно один файл с допустимым расширением
        /// </summary>
        public void OnDragEnter(DragEventArgs e)
        {
            FileName = null;
            e.Effect = DragDropEffects.None;

            string[] files = e.Data.GetDataPresent(DataFormats.FileDrop) ? e.Data.GetData(DataFormats.FileDrop) as string[] : null;
            if (files == null || files.Length != 1)
            {
                return;
            }

            string extension = Path.GetExtension(files[0]);
            if (Array.Exists(_extensions, ext => string.Equals(ext, extension, StringComparison.OrdinalIgnoreCase)))
            {
                FileName = files[0];
                e.Effect = DragDropEffects.Copy;
            }
        }
    }
}
