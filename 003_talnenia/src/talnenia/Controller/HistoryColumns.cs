namespace talnenia.Controller
{
    /// <summary>
    /// One row of the user database's history table: a tool action and when it happened.
    /// </summary>
    public class HistoryColumns
    {
        public string ToolID { get; set; }
        public string TimeStamp { get; set; }
        public string ItemsCount { get; set; }
        public string ToolName { get; set; }
        public string Type { get; set; }
        public string ActionDescr { get; set; }
    }

    /// <summary>
    /// The history table as UserDBController holds it: the rows in stored order.
    /// </summary>
    public class HistoryTable
    {
        public HistoryColumns[] Data { get; set; }
    }
}
