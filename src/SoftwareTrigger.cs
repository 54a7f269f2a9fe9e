using System.Windows.Forms;

namespace ViewCreatorPro
{
    public class SoftwareTrigger : Form
    {
    }
}
