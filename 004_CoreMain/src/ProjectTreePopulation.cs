/*
 * Fills a TreeView from a folder of projects and loads deeper folders only when a node is
 * expanded. GetProjects clears the tree and builds one top-level node per project folder, with one
 * child per subfolder and a bold font on the current project. The "Results" child gets a single
 * "Loading..." placeholder whose Tag holds its folder path. The AfterExpand handler, wired in the
 * constructor, turns a lone placeholder into nodes for the real subfolders. Each of those nodes
 * gets its own placeholder, so the tree grows one level per expansion.
 */
using System.Windows.Forms;
using System.Drawing;
using System;
using System.IO;
using BusinessLayer;
using CoreMain.InterfaceDefinitions;

namespace CoreMain
{
    /// <summary>
    /// 用项目目录生成TreeView
    /// </summary>
    public class ProjectTreePopulation
    {
        #region Private
        /// <summary>
        /// ImageList
        /// </summary>
        private ImageList theImageList;
        #endregion

        #region Property
        /// <summary>
        /// TreeView
        /// </summary>
        public TreeView TrvProject;
        #endregion

        #region 全局变量
        /// <summary>
        /// 突出显示的节点的字体
        /// </summary>
        private readonly Font fontSelectedNode = new Font("Tahoma", 8.5f, FontStyle.Bold);
        /// <summary>
        /// 普通节点的字体
        /// </summary>
        private readonly Font fontNode = new Font("Tahoma", 8.5f, FontStyle.Regular);
        #endregion

        #region Constructed Method
        /// <summary>
        /// Subscribes to AfterExpand here, so lazy loading works for any tree passed in without
        /// further setup by the caller.
        /// </summary>
        public ProjectTreePopulation(TreeView trvProject)
        {
            TrvProject = trvProject;
            TrvProject.AfterExpand += TrvProjectAfterExpand;
        }
        #endregion

        #region Method
        /// <summary>
        /// TrvProject 展开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TrvProjectAfterExpand(object sender, TreeViewEventArgs e)
        {
            // 判断这个节点是否已经展开过
            if (e.Node.GetNodeCount(true) == 1 && (e.Node.Name == "Results" || e.Node.Level >= (int)TreeLevel.level2))
            {
                // 添加之后再删除
                if (e.Node.Nodes[0].Name == "itemLoad" && e.Node.Nodes[0].Tag != null)
                {
                    // The placeholder's Tag holds the full folder path. GetDirectories is not
                    // wrapped in a try block, so a missing or unreadable folder raises its
                    // exception out of the event handler.
                    string subDir = e.Node.Nodes[0].Tag.ToString();
                    DirectoryInfo theInfo = new DirectoryInfo(subDir);
                    DirectoryInfo[] dirsInfo = theInfo.GetDirectories();

                    // Tracks whether the placeholder has been reused yet. The first subfolder
                    // takes over the existing placeholder node, and later ones get new nodes.
                    bool isFirst = false;

                    // The count of one checked above means only the placeholder exists. Once it is
                    // replaced, each folder node holds its own placeholder, or the placeholder is
                    // removed, so expanding again does not reload.
                    if (dirsInfo.Length != 0)
                    {
                        foreach (DirectoryInfo dirInfo in dirsInfo)
                        {
                            TreeNode mtn2;
                            if (!isFirst)
                            {
                                // Renames the placeholder in place rather than removing it and
                                // adding a new node, so the first folder keeps the placeholder's
                                // position at index 0.
                                e.Node.Nodes[0].Name = dirInfo.Name.Trim();
                                e.Node.Nodes[0].Text = dirInfo.Name.Trim();
                                e.Node.Nodes[0].NodeFont = fontNode;
                                e.Node.Nodes[0].ImageIndex = (int)Images.文件夹闭合;

                                // Gives the renamed node its own placeholder tagged with its path,
                                // so the next expansion can load one level deeper. For example,
                                // Tag "P/Results" with folders "R1" and "R2" turns the placeholder
                                // into "R1" holding a placeholder tagged "P/Results/R1", and
                                // appends "R2".
                                TreeNode mtn1 = new TreeNode
                                {
                                    Text = "Loading...",
                                    Name = "itemLoad",
                                    NodeFont = fontNode,
                                    ImageIndex = (int)Images.文件夹闭合,
                                    Tag = subDir + Path.DirectorySeparatorChar + dirInfo.Name.Trim()
                                };

                                mtn2 = mtn1;
                                e.Node.Nodes[0].Nodes.Add(mtn2);
                                isFirst = true;
                            }
                            else
                            {
                                TreeNode mtn;
                                mtn = new TreeNode
                                {
                                    Text = dirInfo.Name.Trim(),
                                    Name = dirInfo.Name.Trim(),
                                    NodeFont = fontNode,
                                    ImageIndex = (int)Images.文件夹闭合
                                };

                                TreeNode mtn4 = new TreeNode
                                {
                                    Text = "Loading...",
                                    Name = "itemLoad",
                                    NodeFont = fontNode,
                                    ImageIndex = (int)Images.文件夹闭合,
                                    Tag = subDir + Path.DirectorySeparatorChar + dirInfo.Name.Trim()
                                };

                                TreeNode mtn3 = mtn4;
                                mtn.Nodes.Add(mtn3);
                                // Later folders are appended after the reused first node, in the
                                // order GetDirectories returns them.
                                e.Node.Nodes.Add(mtn);
                            }
                        }
                    }
                    else
                    {
                        // 没有子节点的话，将这个添加的节点删除
                        e.Node.Nodes[0].Remove();
                    }
                }
            }
        }

        /// <summary>
        /// 获得treeview
        /// </summary>
        /// <param name="projectPath">已经保存项目的路径</param>
        public void GetProjects(string projectPath)
        {
            // Reuses the ImageList stored by the two-argument overload. Until that overload has
            // run, this passes null.
            GetDataInProject(projectPath, theImageList);
        }

        /// <summary>
        /// 获得treeview
        /// </summary>
        /// <param name="projectPath">已经保存项目的路径</param>
        /// <param name="imgListProject">ImageList</param>
        public void GetProjects(string projectPath, ImageList imgListProject)
        {
            theImageList = imgListProject;
            GetDataInProject(projectPath, imgListProject);
        }

        /// <summary>
        /// 获得treeview
        /// </summary>
        /// <param name="projectPath">已经保存项目的路径</param>
        /// <param name="imgListProject">ImageList</param>
        private void GetDataInProject(string projectPath, ImageList imgListProject)
        {
            // Clears the whole tree first, so each call rebuilds it and drops any folders loaded
            // by earlier expansions.
            TrvProject.Nodes.Clear();
            // The current project name is compared ordinally, so matching is case-sensitive. The
            // result marks a node bold and picks which node to expand.
            string currentProject = (Utils.GetCurrentProject()).Trim();

            // If the folder does not exist, the tree is left empty.
            if (Directory.Exists(projectPath))
            {
                DirectoryInfo di = new DirectoryInfo(projectPath);
                DirectoryInfo[] dis = di.GetDirectories();

                if (dis.Length != 0)
                {
                    foreach (DirectoryInfo dirs in dis)
                    {
                        TrvProject.ImageList = imgListProject;
                        TreeNode tn = new TreeNode {Text = dirs.Name, Name = dirs.Name, ImageIndex = (int) Images.文件夹闭合};

                        tn.NodeFont = (string.CompareOrdinal(currentProject.Trim(), tn.Name.Trim()) == 0)
                                          ? fontSelectedNode
                                          : fontNode;
                        TrvProject.Nodes.Add(tn);

                        // Each project's subfolders are listed eagerly; only the levels below
                        // "Results" wait for an expansion.
                        string subDir = projectPath + Path.DirectorySeparatorChar + dirs.Name;
                        DirectoryInfo dirInfo = new DirectoryInfo(subDir);
                        DirectoryInfo[] dirInfos = dirInfo.GetDirectories();

                        foreach (DirectoryInfo dirsInfo in dirInfos)
                        {
                            TreeNode tn1 = new TreeNode { Text = dirsInfo.Name, Name = dirsInfo.Name };
                            // This match is case-sensitive, so "results" gets the generic folder
                            // icon. The Results check further down ignores case, though.
                            switch (tn1.Text)
                            {
                                case "Methods":
                                    tn1.ImageIndex = (int)Images.方法;
                                    break;
                                case "Runtables":
                                    tn1.ImageIndex = (int)Images.运行表;
                                    break;
                                case "Results":
                                    tn1.ImageIndex = (int)Images.任务结果;
                                    break;
                                default:
                                    tn1.ImageIndex = (int)Images.文件夹闭合;
                                    break;
                            }

                            tn1.NodeFont = fontNode;
                            TrvProject.Nodes[dirs.Name].Nodes.Add(tn1);

                            if(string.Compare(tn1.Text,"Results",StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                // Passes the Results folder's full path as the placeholder's Tag,
                                // which TrvProjectAfterExpand later lists.
                                AddedSubFolder(dirsInfo.FullName, TrvProject.Nodes[dirs.Name], "Results");
                            }
                        }
                    }

                    // Runs after every project node exists, so the current project opens once the
                    // tree is complete.
                    if (TrvProject.Nodes.ContainsKey(currentProject))
                    {
                        TrvProject.Nodes[currentProject].Expand();
                    }
                }
            }
        }

        /// <summary>
        /// 添加子文件夹
        /// </summary>
        /// <param name="strPath"></param>
        /// <param name="theTreeNode"></param>
        private void AddedSubFolder(string strPath, TreeNode theTreeNode, string strRltFolderName)
        {
            TreeNode mtn1 = new TreeNode
            {
                Text = "Loading...",
                Name = "itemLoad",
                NodeFont = fontNode,
                ImageIndex = (int)Images.文件夹闭合,
                Tag = strPath
            };

            // Finds the child by key under the given parent node, so the Results node must already
            // be added before this call.
            theTreeNode.Nodes[strRltFolderName].Nodes.Add(mtn1);
        }
        #endregion
    }
}
