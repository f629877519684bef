/*
 * Runs an empty Windows Forms window on a single-threaded apartment message loop.
 */
using System.Windows.Forms;

namespace Mdde2Ace {
	public partial class Mdde2AceWin : Form {
		public Mdde2AceWin() {
			InitializeComponent();
		}
		[System.STAThread]
		static void Main() {
			Application.Run( new Mdde2AceWin() );
		}
	}
}
