using System.Collections.Generic;
using System.IO;

namespace Dorlevel.Applications.FutonKago.Forms
{
    /// <summary>
    /// 最近利用したファイルの一覧です。新しいものが先頭に来ます。一覧は1行に1つのパスを書いた
    /// テキストファイルに保存します。
    /// </summary>
    public class RecentFileInfo
    {
        public const int MaxCount = 10;

        private List<string> _files = new List<string>();

        public IList<string> Files
        {
            get { return _files.AsReadOnly(); }
        }

        /// <summary>
        /// Puts the path at the top; an entry for the same path further down is dropped.
        /// </summary>
        public void Add(string path)
        {
            Remove(path);
            _files.Insert(0, path);
            if (_files.Count > MaxCount)
            {
                _files.RemoveRange(MaxCount, _files.Count - MaxCount);
            }
        }

        public void Remove(string path)
        {
            _files.Remove(path);
        }

        /// <summary>
        /// A missing list file leaves the list empty.
        /// </summary>
        public void Load(string listFile)
        {
            _files.Clear();
            if (!File.Exists(listFile))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(listFile))
            {
                if (line.Trim().Length > 0 && _files.Count < MaxCount)
                {
                    _files.Add(line.Trim());
                }
            }
        }

        public void Save(string listFile)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(listFile));
            File.WriteAllLines(listFile, _files);
        }
    }
}
