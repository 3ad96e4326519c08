/*
 * Holds the bindable state of a dashboard alert button: whether it shows, its tooltip and the
 * command it runs. Every setter goes through SetProperty with the property's name.
 */
using System.Windows.Input;
using SMCommon;

namespace SystemMechanic.Dashboard
{
	public class AlertButton : BindableBase
	{
		private bool _visible;
		private string _tooltip;
		private ICommand _command;

		public bool Visible
		{
			get { return _visible; }
			set { SetProperty(ref _visible, value, nameof(Visible)); }
		}

		public string Tooltip
		{
			get { return _tooltip; }
			set { SetProperty(ref _tooltip, value, nameof(Tooltip)); }
		}

		public ICommand Command
		{
			get { return _command; }
			set { SetProperty(ref _command, value, nameof(Command)); }
		}

		public AlertButton(ICommand command, string tooltip = "", bool visible = false)
		{
			// Assigning through the properties rather than the fields sends the initial values
			// through SetProperty too; by default the button starts hidden with an empty tooltip.
			Command = command;
			Tooltip = tooltip;
			Visible = visible;
		}
	}
}
