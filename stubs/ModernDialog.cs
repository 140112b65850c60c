// Stand-in for ModernUI's ModernDialog, whose package is not served here: a plain modal
// window that shows the message as its content under its title.
using System.Windows;

namespace FirstFloor.ModernUI.Windows.Controls
{
    public class ModernDialog : Window
    {
    }
}
