using System;

using Selledor.Baseline.ProjectModel;

using Selledor.Utils.Time;


namespace Selledor.Baseline.ProjectModel {
  /// <summary>determines the interface for object that needs to perform changes to fil</summary>
  /// <remarks> 
  /// <para><code> 
  /// ProjectFileController projectFileController = project.ProjectFileController;
  /// 
  /// // none of the files of the existing file system will be changed
  /// ProjectFile wordFileInspection = projectFileController.CreateFile( "inspection.arfl", "Corporative");
  /// 
  /// // removes the file from the file system
  /// projectFileController.DeleteFile(currentFile);
  /// </code></para>
  /// </remarks>
  
  public class ProjectFileController {
    /// <summary>the project file system this controller handles but does not generate nor check</summary>
    ProjectFileSystem projectFileSystem;

    /// <value>Gets the project file system that this controller uses to manipulate the file system</value>
    public ProjectFileSystem ProjectFileSystem {
      get { return projectFileSystem; }
    }

    public ProjectFileController(ProjectFileSystem projectFileSystemInit) {
      this.projectFileSystem = projectFileSystemInit;
    }

    /// <summary>creates a new file within this controllers's file system</summary>
    /// <param name="strFileName">the file's name</param>
    /// <param name="strGroup">the file's group name</param>
    /// <remarks>
    /// <para>creates the new file and put it by adding it to its file system
    /// </para>
    /// </remarks>
    public ProjectFile CreateFile(String strFileName, String strGroup) {
      // New files have no local content, so reading one before writing throws.
      ProjectFile projectFile = new ProjectFile(strFileName, strGroup, Timestamp.Now);
      // Throws if a file with the same group and name already exists.
      this.ProjectFileSystem.Internal_AddFile(projectFile);
      return projectFile;
    }

    public void DeleteFile(ProjectFile file) {
      this.ProjectFileSystem.Internal_RemoveFile(file);
    }

    /// <param name="file">the file</param>
    public void GetFileContents(ProjectFile file) {

    }
  }
}
