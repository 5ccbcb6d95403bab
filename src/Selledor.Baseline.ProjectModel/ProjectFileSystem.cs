using System;
using System.Collections.Generic;

using Selledor.Baseline.ProjectModel;

using Selledor.Utils.Time;

using System.Text.RegularExpressions;

namespace Selledor.Baseline.ProjectModel {
  /// <summary>
  /// This class represents a project file collection.
  /// </summary>
  /// <remarks>
  /// This collection is a simple list who contains only the files within the project file system, without any directory hierarchy or hirarcheal information.
  /// <para>
  /// This simple list of files, is a collection of read only files, so the object who holds this ProjectFileSystem, can not modify the list, only can read its content to do whatever it wants with its files.
  /// </para>
  /// </remarks>
  public class ProjectFileSystem {
    /// <value>The list of files within this ProjectFileSystem.</value>
    /// <remarks>
    /// See the remarks of its corresponding accessor.
    /// </remarks>
    System.Collections.Generic.List<ProjectFile> projectFiles;
    /// <value>The list of files indexed by their full name.</value>
    System.Collections.Generic.Dictionary<string, ProjectFile> projectFilesByName;

    /// <summary>
    /// Initialised at construction time; the second constructor overwrites it.
    /// </summary>
    System.DateTime dateTimeTimestamp = Timestamp.Now;

    public ProjectFileSystem() {
      this.projectFiles = new List<ProjectFile>();
      this.projectFilesByName = new Dictionary<string, ProjectFile>();
    }

    public ProjectFileSystem(DateTime dateTimeTimestampInit) {
      this.projectFiles = new List<ProjectFile>();
      this.projectFilesByName = new Dictionary<string, ProjectFile>();
      this.dateTimeTimestamp = dateTimeTimestampInit;
    }

    /// <summary>
    /// Dictionary.Add throws on a duplicate full name before the list receives the file, so the
    /// two stay in step.
    /// </summary>
    public void Internal_AddFile(ProjectFile file) {
      projectFilesByName.Add(file.FullName, file);
      projectFiles.Add(file);
    }

    /// <summary>
    /// Removes by the file's current full name; a file not present is silently ignored by both
    /// collections.
    /// </summary>
    public void Internal_RemoveFile(ProjectFile file) {
      projectFiles.Remove(file);
      projectFilesByName.Remove(file.FullName);
    }

    /// <value>Gets the timestamp for this ProjectFileSystem.</value>
    /// <remarks>
    /// The accessor of this property is public, so you can get this value; there is no mutator.
    /// </remarks>
    public DateTime TimeStamp {
      get { return this.dateTimeTimestamp; }
    }

    /// <value>Gets the list of files within the ProjectFileSystem in an read only mode.</value>
    public IList<ProjectFile> Files {
      // Read-only wrapper over the live list, so later adds and removals show through it.
      get { return projectFiles.AsReadOnly(); } 
    }

    /// <summary>Gets the list of files that has the given group as its group name.</summary>
    /// <remarks>
    /// <para><code>
    /// private IList&lt;ProjectFile&gt; ListOfGroupFiles(string groupName, ProjectFileSystem fileSystem) {
    ///   return fileSystem.FilesByGroup(groupName);
    /// }
    /// </code></para>
    /// <para>
    /// The file system only gets the files the file is in its group and that's all!, but does not return a new copy of the files, so the returned list of files is the same objects that files at the list below!.
    /// </para>
    /// </remarks>
    /// <seealso cref="Files"/>
    public IList<ProjectFile> FilesByGroup(string strGroup) {
      List<ProjectFile> retList = new List<ProjectFile>();
      foreach(ProjectFile currentFile in projectFiles) {
        // Ordinal string equality; a null group only matches a null argument.
        if (currentFile.Group == strGroup)
          retList.Add(currentFile);
      }
      return retList;
    }

    /// <summary>Gets the list of files whose group name matches the given regular expression.</summary>
    /// <remarks>
    /// <para>
    /// The file system does not return a new copy of the files, so the returned list of files holds the same objects as the Files list.
    /// </para>
    /// </remarks>
    /// <seealso cref="Files"/>
    public IList<ProjectFile> FilesByGroup(Regex regExName) {
      List<ProjectFile> retList = new List<ProjectFile>();
      foreach(ProjectFile currentFile in projectFiles) {
        // A null pattern returns an empty list rather than throwing; files with no group are
        // skipped.
        if (regExName != null && currentFile.Group != null && regExName.IsMatch(currentFile.Group))
          retList.Add(currentFile);
      }
      return retList;
    }

    /// <summary>Gets the list of files whose file name matches the given regular expression.</summary>
    /// <remarks>
    /// <para>
    /// The file system does not return a new copy of the files, so the returned list of files holds the same objects as the Files list.
    /// </para>
    /// </remarks>
    /// <seealso cref="Files"/>
    public IList<ProjectFile> FilesByName(Regex regExName) {
      List<ProjectFile> retList = new List<ProjectFile>();
      foreach(ProjectFile currentFile in projectFiles) {
        // Same rules as the group search, applied to the file name.
        if (regExName != null && currentFile.Name != null && regExName.IsMatch(currentFile.Name))
          retList.Add(currentFile);
      }
      return retList;
    }

    /// <summary>Gets the file that has the file Name and grup givens.</summary>
    /// <remarks>
    /// <para><code>
    /// private ProjectFile FileWithName(string fileName, string group, ProjectFileSystem fileSystem) {
    ///   return fileSystem.File(fileName, group);
    /// }
    /// </code></para>
    /// <para>
    /// The file system only gets the file with that groer and name, but does not return a new copy of the file, so the returned file is the same object that files at the list in File accesor!.
    /// </para>
    /// </remarks>
    /// <seealso cref="Files"/>
    public ProjectFile File(string strFileName, string strGroup) {
      // Builds the key exactly as FullName does, so lookups must use the same name and group
      // strings the file was created with.
      if (projectFilesByName.ContainsKey(ProjectFile.ParseFullName(strFileName, strGroup)))
        return projectFilesByName[ProjectFile.ParseFullName(strFileName, strGroup)];
      else
        return null;
    }
      
  }
}
