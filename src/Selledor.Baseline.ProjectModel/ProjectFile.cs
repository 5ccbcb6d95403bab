using System;

using Selledor.Baseline.ProjectModel;

using Selledor.Utils.Time;

using System.IO;

namespace Selledor.Baseline.ProjectModel {
  /// <summary>
  /// This class is a representation of a file within the project model. 
  /// </summary>
  /// <remarks>
  /// A Project File is any kind of arbitrary file for the project. The project file system is a way to store, with a database agnostic way, any kind of file.
  /// <para>
  /// This allows the developer the flexibility to store any kind of file within a Baseline project, for example:
  /// </para>
  /// <list type="bullet">
  /// <item>An OpenOffice's spreadsheet for planning financially or about resources</item>
  /// <item>A Microsoft's Word text file related to the project in some manner</item>
  /// <item>Multimedia stuff, for example an mpeg file with the customer's presentation on the project forecast.</item>
  /// <item>Image stuff, a JPG with the Next Generation Example of an iPhone... just because project manager's need some ilustring stuff.</item>
  /// <item>Database stuff, a postgre's file for future install and config on the designated server</item>
  /// <item>Datasheets, a pdf file specifing some stuff about what's going to be developed in the project</item>
  /// </list>
  /// There's no limit on kind of files, but its the same only recommendation for the developers: Use the common sense.
  /// <seealso cref="Group"/>
  /// </remarks>
  public class ProjectFile {
    /// <value>The name for this file.</value>
    string strName;
    /// <value>The group of this file.</value>
    /// <remarks>
    /// <para>
    /// The group is a mandatory grouping identifier for the file.
    /// </para>
    /// <seealso cref="Name"/>
    /// <seealso cref="FullName"/>
    /// </remarks>
    string strGroup;
    /// <value>The time stamp of this file.</value>
    /// <remarks>
    /// <para>
    /// The time stamp of this file should be the last time the user has modified the file. This can be used to tell the PM 's computer that a file has been changed and that's intersting to perform some kind of tasks depending on that file.
    /// </para>
    /// </remarks>
    DateTime dateTimeTimestamp;
    #region Read - Write Control Structures
    /// <value>This boolean state indicates if this file has all its contents locale to the machine</value>
    bool bHasLocalCache;
    /// <value>The stream object for its contents to be read</value>
    /// <remarks>
    /// <para>This file uses this object just when it has to read any its data contents. This stream can be the same written last time if the contents were just wrote and don't perform anywhat reading through its access methods</para>
    /// </remarks>
    Stream streamRead;
    /// <value>The stream object for its contents to be written</value>
    /// <remarks>
    /// <para>This file uses this object just when it has change to write any its data contents. This stream can be returned as the read stream to the file if no further modifications to the file had been requested.</para>
    /// </remarks>
    MemoryStream streamWrite;
    /// <summary>
    /// Holds the last written stream after StopWriting; nothing here reads it back.
    /// </summary>
    MemoryStream streamNewContent;
    StreamWriter streamWriteWriter;
    StreamWriter streamReadWriter;
    StreamReader streamReadReader;
    #endregion
    /// <summary>
    /// /brief State indicating if another entity has acess to the read the contents of the ProjectFile
    /// </summary>
    /// <see cref="ReadAsBytes"/>
    /// <seealso cref="ReadAsString"/>
    /// <seealso cref="StopReading"/>
    bool bReadLock;
    /// <summary>
    /// /brief State indicating if another entity has acess to the write the contents of the ProjectFile
    /// </summary>
    /// <seealso cref="WriteAsString"/>
    /// <seealso cref="StopWriting"/>
    bool bWriteLock;

    /// <summary>
    /// Set once by any write and never cleared here.
    /// </summary>
    bool bChanged;

    /// <summary>Constructor without direct local data in the instance.</summary>
    public ProjectFile(String strName, String strGroup, DateTime dateTimeTimestamp) {
      this.strName = strName;
      this.strGroup = strGroup;
      this.dateTimeTimestamp = dateTimeTimestamp;
      // Without local content, reads have no stream to work on until something is written.
      this.bHasLocalCache = false;
      this.streamRead = null;
      this.streamWrite = null;
    }

    /// <summary>Constructor with a stream as local data in the instance.</summary>
    public ProjectFile(String strName, String strGroup, DateTime dateTimeTimestamp, Stream data) {
      this.strName = strName;
      this.strGroup = strGroup;
      this.dateTimeTimestamp = dateTimeTimestamp;
      this.bHasLocalCache = true;
      this.streamRead = data;
      this.streamWrite = null;
    }

    /// <summary>Constructor with direct local data in the instance.</summary>
    public ProjectFile(String strName, String strGroup, DateTime dateTimeTimestamp, Byte[] data) {
      this.strName = strName;
      this.strGroup = strGroup;
      this.dateTimeTimestamp = dateTimeTimestamp;
      this.bHasLocalCache = true;
      this.streamRead = new MemoryStream();
      // Writes the bytes then rewinds so the first read starts at offset 0.
      this.streamRead.Write(data, 0, data.Length);
      this.streamReadReader = new StreamReader(this.streamRead);
      this.streamReadWriter = new StreamWriter(this.streamRead);
      this.streamReadWriter.AutoFlush = true;
      this.streamRead.Position = 0;
      this.streamWrite = null;
    }

    /// <summary>Constructor with direct local data in the instance.</summary>
    public ProjectFile(String strName, String strGroup, DateTime dateTimeTimestamp, String strData) {
      this.strName = strName;
      this.strGroup = strGroup;
      this.dateTimeTimestamp = dateTimeTimestamp;
      this.bHasLocalCache = true;
      this.streamRead = new MemoryStream();
      this.streamReadReader = new StreamReader(this.streamRead);
      this.streamReadWriter = new StreamWriter(this.streamRead);
      this.streamReadWriter.AutoFlush = true;
      // AutoFlush pushes the text into the memory stream straight away, before the position is
      // reset.
      this.streamReadWriter.Write(strData);
      this.streamRead.Position = 0;
      this.streamWrite = null;
    }

    /// <summary>Parses file name.</summary>
    /// <remarks>
    /// The full name is the group followed by a backslash and the file name, so the ProjectFile is separated from the system environment paths.
    /// </remarks>
    public static String ParseFullName(String strFileName, String strGroup) {
      // Example: name "plan.xls" in group "Finance" gives "Finance\plan.xls". A null group gives
      // "\plan.xls".
      return strGroup + "\\" + strFileName;
    }

    /// <value>The full name for this file, made of its group and its name.</value>
    /// <remarks>
    /// <seealso cref="Name"/>
    /// <seealso cref="Group"/>
    /// </remarks>
    public String FullName {
      get { return ParseFullName(this.Name, this.Group); }
    }

    /// <value>The name for this file.</value>
    /// <remarks>
    /// <seealso cref="Group"/>
    /// <seealso cref="FullName"/>
    /// </remarks>
    public String Name {
      get { return strName; }
    }
    /// <value>The group for this file.</value>
    public String Group {
      get { return strGroup; }
    }
    public DateTime TimeStamp {
      get { return dateTimeTimestamp; }
    }
    public Boolean Changed {
      get { return bChanged; }
    }
    Boolean HasLocalCache {
      get { return bHasLocalCache; }
    }
    Boolean IsWriting {
      get { return (streamWrite != null); }
    }

    public Byte[] ReadAsBytes() {
      MemoryStream memReadNew = new MemoryStream();
      Byte[] bufferRead = new Byte[1024];

      // Only one reader at a time; the lock is a plain flag, not thread synchronisation.
      if (bReadLock)
        throw new Exception("ya estan leyendo");

      if (!HasLocalCache)
        throw new Exception("sin contenido local");

      bReadLock = true;

      // Always reads from the start regardless of where earlier reads left the stream.
      this.streamRead.Seek(0, SeekOrigin.Begin);

      Boolean stop = false;
      while(!stop) {
        // Copies in 1024-byte chunks until Read returns 0.
        int i = streamRead.Read(bufferRead, 0, 1024);
        if (i > 0)
          memReadNew.Write(bufferRead, 0, i);
        else
          stop = true;
      }

      // An exception while reading leaves the lock set, since release is not in a finally block.
      StopReading();

      return memReadNew.ToArray();
    }

    public String ReadAsString() {
      if (bReadLock)
        throw new Exception("ya estan leyendo");

      if (this.streamReadReader == null)
        this.streamReadReader = new StreamReader(this.streamRead);

      bReadLock = true;

      this.streamRead.Seek(0, SeekOrigin.Begin);
      // The reader buffers ahead, so its buffer must be dropped after seeking or stale text would
      // be returned.
      this.streamReadReader.DiscardBufferedData();

      String strRead = this.streamReadReader.ReadToEnd();
      
      StopReading();

      return strRead;
    }

    public void WriteAsString(String strContents) {
      // An unfinished write's writer is disposed, which also closes its stream, before a new one
      // is opened.
      if (IsWriting)
        streamWriteWriter.Dispose();

      // The argument is ignored by GetWriteStream, so content always starts empty.
      GetWriteStream(true);

      streamWriteWriter.Write(strContents);

      StopWriting();
    }

    /// <summary>Gets the stream of bytes associated to this ProjectFile</summary>
    /// <returns>The stream which grants read access to this file, or null if the file has no local contents.</returns>
    public Stream GetReadStream() {
      if (bReadLock)
        throw new ArgumentException("ya estan leyendo");
      // The lock is taken even when null is returned; the caller must call StopReading either way.
      bReadLock = true;

      if (HasLocalCache)
        return streamRead;
      return null;
    }

    /// <summary>Releases the read lock of this file.</summary>
    /// <remarks>
    /// This method sets the flag bReadLock to false, letting other objects access the file.
    /// </remarks>
    public void StopReading() {
      bReadLock = false;
    }

    /// <summary>Gets the stream of bytes associated to this ProjectFile</summary>
    /// <param name="bEmpty">boolean to open or not the stream completely empty or filled with the contents of the read stream</param>
    /// <returns>The stream which grants write access to this file.</returns>
    public Stream GetWriteStream(Boolean bEmpty) {
      // Writing is refused while a read is in progress.
      if (bReadLock)
        throw new ArgumentException("ya estan leyendo");
      if (bWriteLock)
        throw new ArgumentException("ya estan escribiendo");

      bWriteLock = true;
      // Marks the file changed and stamps the current time before any data is written.
      RegisterChange();

      if (!IsWriting) {
        streamWrite = new MemoryStream();
        streamWriteWriter = new StreamWriter(streamWrite);
        streamWriteWriter.AutoFlush = true;
      }

      return streamWrite;
    }

    /// <summary>
    /// Swaps the written stream in as the new content, so later reads see exactly what was written.
    /// </summary>
    public void StopWriting() {
      bWriteLock = false;
      // we now set the new stream created as the new ProjectFile contents
      this.streamNewContent = streamWrite;
      if (HasLocalCache) {
        // The old content stream is disposed only when one existed.
        streamRead.Dispose();
      }
      streamRead = streamWrite;
      streamReadWriter = streamWriteWriter;
      streamReadReader = new StreamReader(streamRead);
      // Rewinds so the next read starts at the beginning of the new content.
      streamRead.Position = 0;
      bHasLocalCache = true;
      // Clears the write stream so IsWriting is false and the next write starts a fresh one.
      streamWrite = null;
    }

    private void RegisterChange() {
      bChanged = true;
      dateTimeTimestamp = Timestamp.Now;
    }
  }
}
