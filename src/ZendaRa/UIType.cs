namespace ZendaRa
{
    /// <summary>
    /// A view: the path of its prefab and its name.
    /// </summary>
    public class UIType
    {
        public UIType(string path)
        {
            Path = path;
            Name = path.Substring(path.LastIndexOf('/') + 1);
        }

        public string Path { get; private set; }

        public string Name { get; private set; }
    }
}
