/*
 * Holds the bindable state of a banner (text, visibility and command), built either from explicit
 * values or from a ComponentState that picks a resource string.
 */
using System.Windows.Input;
using talnenia.Controller;
using SMCommon;

namespace SystemMechanic.Dashboard
{
	public class TrialBanner : BindableBase
	{
		private bool _visible;
		private string _text;
		private ICommand _command;

		public bool Visible
		{
			get { return _visible; }
			set { SetProperty(ref _visible, value, nameof(Visible)); }
		}

		public string Text
		{
			get { return _text; }
			set { SetProperty(ref _text, value, nameof(Text)); }
		}

		public ICommand Command
		{
			get { return _command; }
			set { SetProperty(ref _command, value, nameof(Command)); }
		}

		public TrialBanner(string text = "", bool visible = false)
		{
			Text = text;
			Visible = visible;
		}

		/// <summary>
		/// Only the Free and Trial states show the banner with their resource text; any other state
		/// leaves it hidden and Text null. This constructor never assigns Command.
		/// </summary>
		public TrialBanner(ComponentState state)
		{
			Visible = false;
			if (state == ComponentState.Free)
			{
				Text = talnenia.Resources.Resources.Resources.Free;
				Visible = true;
			}

			if (state == ComponentState.Trial)
			{
				Text = talnenia.Resources.Resources.Resources.Trial;
				Visible = true;
			}
		}
	}
}
