namespace ZendaRa
{
    /// <summary>
    /// The data that a view is opened with; ViewType names the view.
    /// </summary>
    public class BaseContext
    {
        public BaseContext(UIType viewType)
        {
            ViewType = viewType;
        }

        public UIType ViewType { get; private set; }
    }
}
