namespace talnenia.Infrastructure
{
    /// <summary>
    /// What AppContext.DisplayView shows: the view's name, the exported view it names (a control
    /// path or view file, empty when the name itself names the view), the event that tells the
    /// view it was shown and the parameter that event carries.
    /// </summary>
    public class ViewContext
    {
        public ViewContext(string appViewName, string viewControlPath = "", ActivateViewEvent activateEvent = null, object parameter = null)
        {
            ViewName = appViewName;
            ViewControlPath = viewControlPath;
            ActivateEvent = activateEvent;
            Parameter = parameter ?? 0;
        }

        public string ViewName { get; private set; }

        public string ViewControlPath { get; private set; }

        public ActivateViewEvent ActivateEvent { get; private set; }

        public object Parameter { get; private set; }
    }
}
