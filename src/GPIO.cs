using System.Windows.Forms;

namespace ViewCreatorPro
{
    public class GPIO : Form
    {
    }
}
