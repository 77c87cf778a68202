namespace WelneLix
{
    /// <summary>
    /// One folder added to the tree by AddNode: its name and the full path of its parent folder.
    /// </summary>
    public class FolderInfoClass
    {
        public string FolderName { get; set; }

        public string Parent { get; set; }
    }
}
