namespace CoreMain
{
    /// <summary>
    /// Image indexes of the project tree's image list: closed folder, method, run table, result.
    /// </summary>
    public enum Images
    {
        文件夹闭合 = 0,
        方法 = 1,
        运行表 = 2,
        任务结果 = 3
    }

    /// <summary>
    /// Depths of the project tree (the projects are level 0).
    /// </summary>
    public enum TreeLevel
    {
        level0 = 0,
        level1 = 1,
        level2 = 2
    }
}
