/*
 * Provides a shared helper that formats text with arguments and shows it in an information message
 * box.
 */
using System.Windows;

namespace Resolution_Editor
{
    public partial class App : Application
    {
        public static void Message(string Text, params object[] args)
        {
            MessageBox.Show(string.Format(Text, args), "Resolution Editor", MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }
}
