using System.Windows.Forms;

namespace ViewCreatorPro
{
    public class About_Device : Form
    {
    }
}
