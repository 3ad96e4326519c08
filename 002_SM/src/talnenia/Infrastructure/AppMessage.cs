namespace talnenia.Infrastructure
{
    /// <summary>The page a message comes from.</summary>
    public enum eFeaturePage
    {
        Overview
    }

    /// <summary>A message sent through AppMessanger.PublishMessageAsync.</summary>
    public struct AppMessage
    {
        public int msgID;
        public eFeaturePage msgFrom;
        public object msgContent;
    }

    /// <summary>A message payload: a value and the object to answer to.</summary>
    public class CallbackMsg
    {
        public CallbackMsg(object content, object callback)
        {
            Content = content;
            Callback = callback;
        }

        public object Content { get; private set; }

        public object Callback { get; private set; }
    }
}
