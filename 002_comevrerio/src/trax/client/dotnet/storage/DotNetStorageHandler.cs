using System;
using System.IO;
using System.Collections;
using System.Reflection;
using com.evrerio.trax.shared.io.logging;

namespace com.evrerio.trax.client.dotnet.storage
{

	/// <summary> Convenience class. If something fails, the data cannot be retrieved or stored.
	/// <p>
    /// The data is stored the following:
    /// com.evrerio[.distinctId].j2se.key1
    /// com.evrerio[.distinctId].j2se.key2
    /// com.evrerio[.distinctId].j2se.key2.key21
    /// The structure is exactly mirrored.
	/// </summary>
	/// <seealso cref="IStorageHandler">
	/// </seealso>
	
	public class DotNetStorageHandler : IStorageHandler
	{
	    
	    /// <summary>filesystem placeholder</summary>
        private const String STANDARD_PATH = "com.evrerio.me.dotnet";

        private static System.String customPath = null;

        private static IStorageHandler instance;

        private FileInfo root;

	    
		/// <summary>lets keep track of what we wrote to the filesystem - maybe Inaccurate for crash insurance</summary>
		private ArrayList writtenFiles = new ArrayList();
        
        private DotNetStorageHandler(String r)
		{
            root = new FileInfo(r);
            // Creates the root directory when it is missing; if it still does not exist
            // afterwards, the constructor throws.
            if (!(System.IO.File.Exists(root.FullName) || System.IO.Directory.Exists(root.FullName)))
            {
                System.IO.Directory.CreateDirectory(root.FullName);
                if (!(System.IO.Directory.Exists(root.FullName))) {
                  throw new System.SystemException("unable to create directory " + r);
                }
			
            }
		}
		
	    /// <summary> Replaces problematic symbols \ / : * ? " &lt; &gt; | in a string with underscore
	    /// </summary>
	    private String sanitizeKey(String toSanitize)
	    {
	      // Dots are kept because getFileString turns them into path separators, so the hierarchy
	      // of the key is preserved.
	      return new System.Text.StringBuilder(toSanitize)
            .Replace('\\', '_')
            .Replace('/', '_')
            .Replace(':', '_')
            .Replace('?', '_')
            .Replace('*', '_')
            .Replace('\"', '_')
            .Replace('<', '_')
            .Replace('>', '_')
            .Replace('|', '_')
            .ToString();
	    }

	    public virtual sbyte[] read(System.String key)
	    {
			 key =sanitizeKey(key);
	         try
	         {
	            FileInfo file = getFile(key);
	            sbyte[] data = null;
			  if ((System.IO.File.Exists(file.FullName) || System.IO.Directory.Exists(file.FullName)))
				{
					FileStream fis = new FileStream(file.FullName, FileMode.Open, FileAccess.Read);
		            // The whole file is read into a buffer sized from its length, so one value
		            // must fit in memory.
		            data = new sbyte[(int) SupportClass.FileLength(file)];
					SupportClass.ReadInput(fis, data, 0, data.Length);
					fis.Close();
	            }
	            if (TraXLog.isLoggable(TraXLog.LOG_LEVEL_FINER))
	            {
	              TraXLog.log(TraXLog.LOG_LEVEL_FINER, "[DotNetStorageHandler] trying to read  "
	              	+key+" from "+file+" data: "+data);
	            }
	            // Null means the key is not stored.
	            return data;
	         }
	         catch (Exception ex)
	         {
	            // covers illegal state and all sizes of IO
	         	if (TraXLog.isLoggable(TraXLog.LOG_LEVEL_WARNING))
	                 TraXLog.log(TraXLog.LOG_LEVEL_WARNING,
	                           "[DotNetStorageHandler] Exception while reading from record store. Will continue as if entry wasnt set.", ex);
	         }
	         // Any failure is logged and treated as a missing entry, so a caller cannot tell an
	         // error from an absent key.
	         return null;
	    }

	    /// <summary> store the data for the given key.
	    /// If the <code>data</code> type is <code>null</code> the
	    /// previously set key and its values are removed.
	    /// </summary>
	    /// <param name="key">the hierachical key to be stored under
	    /// </param>
	    /// <param name="data">the byte[] array to be stored in
	    /// </param>
	    /// <returns> true if storage was successful
	    /// </returns>
	    public virtual bool store(System.String key, sbyte[] data)
	    {
			  key =sanitizeKey(key);
	         try
	         {
	            FileInfo file = getFile(key);
	            if (TraXLog.isLoggable(TraXLog.LOG_LEVEL_FINER))
	            {
	               TraXLog.log(TraXLog.LOG_LEVEL_FINER,
	                        "[J2SEStorageHandler] trying to store "
	                      	+key+" in "+file+" data: "+data);
	            }
	            // Null data deletes the file or directory for the key and counts as success, even
	            // when nothing existed.
	            if (data == null)
	            {
                    if ((System.IO.File.Exists(file.FullName) || System.IO.Directory.Exists(file.FullName)))
                {
                        bool result = false;
                        if (System.IO.File.Exists(file.FullName)) {
                            System.IO.File.Delete(file.FullName);
                            result = true;
                        }
                        else if (System.IO.Directory.Exists(file.FullName)) {
                            // A directory is deleted only if it is empty; otherwise the exception
                            // is caught and false is returned.
                            System.IO.Directory.Delete(file.FullName);
                            result = true;
                        }
                        else {
                            result = false;
                        }
                    	
                    }
	               return true;
	            }
	            // Parent directories are created on demand, so nested keys such as a.b.c can be
	            // stored without setting up a first.
	            FileInfo parentDir = new FileInfo(file.DirectoryName);
	            
	            if (!(System.IO.File.Exists(parentDir.FullName) || System.IO.Directory.Exists(parentDir.FullName)))
	               System.IO.Directory.CreateDirectory(parentDir.FullName);
	            // Create mode overwrites any earlier value in full.
	            FileStream fos = new FileStream(file.FullName, FileMode.Create);
				SupportClass.WriteOutput(fos, data);
				fos.Close();
				// A path is added on every store, so storing one key twice lists it twice.
				writtenFiles.Add(file.FullName);

	            return true;
	         }
	         catch (Exception ise)
	         {
	         	if (TraXLog.isLoggable(TraXLog.LOG_LEVEL_WARNING))
	                 TraXLog.log(TraXLog.LOG_LEVEL_WARNING,
	                    "[J2SEStorageHandler] Exception while storing to record store. Will continue as if entry wasnt set.", ise);
	            
	         }
	         return false;
	    }

	    /// <summary>creates the file name given the key, startin from root. </summary>
	    private FileInfo getFile(String key)
	    {
	    	return new FileInfo(getFileString(key));
	    }
	    
        /// <summary>used in getFile() to create the name based on key and root</summary>
	    private String getFileString(String key) {
            // Example: the key a.b becomes root/a/b.
            return root.FullName + "/" + key.Replace('.', '/');
        }

        /// <summary>deletes all files written by this handler</summary>
	    public virtual void  reset()
	    {
            // Removes only the files written by this instance; directories stay, and files from
            // earlier runs are not touched.
            foreach (String s in writtenFiles)
            {
                FileInfo fi = new FileInfo(s);
                fi.Delete();
            }
	    }



        public static IStorageHandler Instance
        {
            get
            {
                if (instance == null)
                {
                    // Created on first use and placed under the custom path if one is set,
                    // otherwise under the folder of the running assembly. Setting CustomPath after
                    // first use has no effect.
                    DotNetStorageHandler tmp = new DotNetStorageHandler(Path.Combine(
                        (customPath != null) ? customPath : Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), STANDARD_PATH)); // CodeBase is a file: URI on the desktop
                    instance = tmp;
                    return tmp;
                }
                else
                {
                    return instance;
                }
            }
        }


        /// <summary>we have to distinguish the customPath property to avoid name clashes on .NET platform</summary>
        public static System.String CustomPath
		{
			get
			{
				return customPath;
			}
			set
			{
				customPath = value;
			}
			
		}
	}
}
