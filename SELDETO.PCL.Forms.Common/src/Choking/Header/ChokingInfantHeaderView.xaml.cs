/*
 * Code-behind that loads the compiled XAML layout; its bindings resolve against the view's
 * BindingContext.
 */
using Xamarin.Forms.Xaml;

namespace SELDETO.PCL.Forms.Common.Choking.Header {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ChokingInfantHeaderView {
		public ChokingInfantHeaderView() {
			InitializeComponent();
		}
	}
}
