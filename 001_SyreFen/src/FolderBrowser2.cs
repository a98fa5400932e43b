using System.Windows.Forms;

namespace Evvovik_Converter
{
    /// <summary>Folder picker of the folder pages: starts at DirectoryPath and returns the chosen folder there.</summary>
    public class FolderBrowser2
    {
        /// <summary>Options of the shell's file dialog; the installer asks only for folders.</summary>
        public enum FOS : uint
        {
            FOS_PICKFOLDERS = 0x20
        }

        public string DirectoryPath { get; set; }

        public DialogResult ShowDialog(IWin32Window owner, FOS options, bool showNewFolderButton)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.SelectedPath = DirectoryPath;
                dialog.ShowNewFolderButton = showNewFolderButton;
                DialogResult result = owner == null ? dialog.ShowDialog() : dialog.ShowDialog(owner);
                if (result == DialogResult.OK)
                {
                    DirectoryPath = dialog.SelectedPath;
                }
                return result;
            }
        }
    }
}
