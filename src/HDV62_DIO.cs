using System.Windows.Forms;

namespace ViewCreatorPro
{
    public class HDV62_DIO : Form
    {
    }
}
