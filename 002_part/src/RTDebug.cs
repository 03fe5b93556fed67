/*
 * Sends debug text to the Unity console and to a dated text file, controlled by a bit flag set
 * through SetDebugFlag. Each Log, LogWarning and LogError overload builds the text and, when
 * CheckBuildMessage allows, adds a caller stack. It prints the text to the console if the Log bit
 * is set, then hands the same text to CheckAndWriteFileLog. That method adds a time and level
 * header and appends the entry to the file only if the WriteFile bit is set. The compiler drops
 * calls to the attributed methods unless SA_DEV_DEBUG is defined, and the flag starts as None, so
 * nothing is output until it is set.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System;
using System.Diagnostics;
using System.Reflection;

#region 说明
/// <summary>
/// 调试Log输出, 用于统一调试输出
/// 发布时将SA_DEV_DEBUG宏删除, 调用函数将都不执行
/// </summary>
#endregion
public class RTDebug
{
    #region COMMON
    /// <summary>
    /// CreateFileName puts the current date in front of this name, so entries go to one file per
    /// day, named yyyy-MM-dd_SA_Log.txt.
    /// </summary>
    private const string _def_log_file_name = "SA_Log.txt";

    /// <summary>
    /// 调试标识
    /// </summary>
    public enum DebugFlag
    {
        None = 0,       // 无
        Log = 1,        // 输出Log
        WriteFile = 2,  // 写入文件 console for game test
        ShowStack = 4,  // 输出调用堆栈
        /// <summary>
        /// int.MaxValue sets every bit below the sign bit, so it covers Log, WriteFile and
        /// ShowStack at once.
        /// </summary>
        All = int.MaxValue,
    }

    /// <summary>
    /// Statics start at zero, so this is None and every output path stays silent until SetDebugFlag
    /// runs.
    /// </summary>
    private static DebugFlag _debugFlag;


    #endregion

    #region INNER FUNCTION
    /// <summary>
    /// 构建调用堆栈信息
    /// </summary>
    private static string BuildMessage(string message)
    {
        // Returns the message followed by one line per caller frame, each line starting with \r\n,
        // for example "\r\nPlayer:Move(System.Single) (at Assets\Scripts\Player.cs:42)".
        StringBuilder sb = new StringBuilder(message);

        try
        {
            StackTrace stackTrace = new StackTrace(true);
            StackFrame stackFrame;
            MethodBase methodBase;
            for (int j = 0; j < stackTrace.FrameCount; j++)
            {
                stackFrame = stackTrace.GetFrame(j);
                methodBase = stackFrame.GetMethod();
                // GetCurrentMethod is BuildMessage, so the right side is "RTDebug". The class sits
                // in the global namespace, so its FullName is also "RTDebug", and this test skips
                // the frames of this class and keeps only its callers.
                if (methodBase.ReflectedType.FullName != MethodBase.GetCurrentMethod().ReflectedType.Name)
                {
                    StringBuilder logItem = new StringBuilder(string.Format("{0}:{1}", methodBase.ReflectedType.Name, methodBase.Name));
                    ParameterInfo[] parameters = methodBase.GetParameters();

                    // A method with no parameters prints "()". Otherwise the loop opens with "("
                    // at the first type, separates types with ", " and closes after the last, so
                    // Foo(int, string) gives "(System.Int32, System.String)".
                    if (parameters == null || parameters.Length == 0)
                    {
                        logItem.Append("()");
                    }
                    else
                    {
                        for (int i = 0; i < parameters.Length; i++)
                        {
                            if (i == 0)
                            {
                                logItem.Append("(");
                            }

                            logItem.Append(parameters[i].ParameterType.ToString());

                            if (i == parameters.Length - 1)
                            {
                                logItem.Append(")");
                            }
                            else
                            {
                                logItem.Append(", ");
                            }
                        }
                    }

                    // Only frames that carry debug file info get the " (at file:line)" suffix; the
                    // other frames show just the type, method and parameters.
                    string fileName = stackFrame.GetFileName();

                    if (!string.IsNullOrEmpty(fileName))
                    {
                        // Trims an absolute path to start at "Assets\", so C:\Proj\Assets\A.cs
                        // becomes Assets\A.cs. A path that uses '/' separators has no match and
                        // stays whole.
                        int nIndex = fileName.IndexOf("Assets\\");

                        if (nIndex != -1)
                        {
                            fileName = fileName.Substring(nIndex, fileName.Length - nIndex);
                        }

                        logItem.Append(string.Format(" (at {0}:{1})", fileName, stackFrame.GetFileLineNumber()));
                    }

                    sb.Append(string.Format("\r\n{0}", logItem.ToString()));
                }
            }
        }
        catch (Exception exception)
        {
            // Any exception, such as a frame with no method, ends the walk. Frames already
            // appended are kept and returned with the message.
            UnityEngine.Debug.LogError(exception.Message);
        }

        return sb.ToString();
    }

    /// <summary>
    /// 构建文件记录信息
    /// </summary>
    private static string BuildFileMessage(string message, LogType eType)
    {        
        // The LogType names are Log, Warning and Error, so the header reads like "Time :
        // 14:05:09\r\nLogWarning : text". Only the plain Log level avoids a doubled "Log" prefix.
        StringBuilder buffer = new StringBuilder(string.Format("Time : {0}", DateTime.Now.ToString("HH:mm:ss")));

        if (eType == LogType.Log)
        {
            buffer.Append(string.Format("\r\n{0} : {1}", eType, message));
        }
        else
        {
            buffer.Append(string.Format("\r\nLog{0} : {1}", eType, message));
        }

        // When CheckBuildMessage is true, the stack is already inside message, so it is added here
        // only in the opposite case. In the editor, or with ShowStack off, the file still gets a
        // stack that the console text lacks.
        if (!CheckBuildMessage())
        {
            buffer.Append(BuildMessage(string.Empty));
        }
        
        // WriteLine adds its own line ending after this, so file entries end up separated by a
        // blank line.
        buffer.Append("\r\n");
        return buffer.ToString();
    }

    /// <summary>
    /// 创建可写的日志文件那名称含路径
    /// default path : Unity3D/DebugLog/file_name
    /// </summary>
    private static string CreateFileName(string file_name = null)
    {
        // A null or empty name selects the dated default. Any other name is used as given, inside
        // the DebugLog folder.
        if (string.IsNullOrEmpty(file_name))
        {
            file_name = string.Format("{0}_{1}", DateTime.Now.ToString("yyyy-MM-dd"), _def_log_file_name);
        }

        string path = GetPathSaveFile();

        // The folder is created on demand, so the first write does not fail because the folder is
        // missing.
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }

        // GetPathSaveFile ends with '/', so plain concatenation gives a full file path.
        return string.Format("{0}{1}", path, file_name);
    }
    #endregion

    #region PROPERTIES
    /// <summary>
    /// 调试标识
    /// </summary>
    public static DebugFlag debugFlag
    {
        get
        {
            return _debugFlag;
        }
    }
    #endregion

    #region Function
    /// <summary>
    /// 设置调试标识
    /// </summary>
    /// <param name="eFlag">调试标识</param>
    [System.Diagnostics.Conditional("SA_DEV_DEBUG")]
    public static void SetDebugFlag(DebugFlag eFlag)
    {
        // Replaces every bit at once; to get both console and file output, pass Log | WriteFile.
        _debugFlag = eFlag;
    }

    private static bool CheckFlag(DebugFlag eFlag)
    {
        // True when any requested bit is set. With the flag at Log | WriteFile (3), asking for
        // ShowStack (4) gives 3 & 4 = 0, so the result is false.
        return ((_debugFlag & eFlag) != DebugFlag.None);
    }

    private static bool CheckBuildMessage()
    {
        // The editor never gets the stack in the console text; BuildFileMessage still writes it to
        // the file.
        if (Application.isEditor)
        {
            return false;
        }

        return CheckFlag(DebugFlag.ShowStack);
    }

    #region WarningLog

    [System.Diagnostics.Conditional("SA_DEV_DEBUG")]
    public static void LogWarning(string format, params object[] args)
    {
        string log_text = format;

        // Formats only when arguments are given, so text containing braces and logged without
        // arguments passes through literally instead of being parsed.
        if (args != null && args.Length > 0)
        {
            log_text = string.Format(format, args);
        }

        // The stack is added before both outputs, so the console and the file receive identical
        // text.
        if (CheckBuildMessage())
        {
            log_text = BuildMessage(log_text);
        }
        if (CheckFlag(DebugFlag.Log)) UnityEngine.Debug.LogWarning(log_text);
        // Called whatever the Log bit is, so file output can be on while the console stays quiet.
        CheckAndWriteFileLog(log_text, LogType.Warning);        
    }

    [System.Diagnostics.Conditional("SA_DEV_DEBUG")]
    public static void LogWarning(object obj)
    {        
        // obj must be non-null; calling ToString on null throws, and nothing is logged.
        string log_text = obj.ToString();

        if (CheckBuildMessage())
        {
            log_text = BuildMessage(log_text);
        }
        if (CheckFlag(DebugFlag.Log)) UnityEngine.Debug.LogWarning(log_text);
        CheckAndWriteFileLog(log_text, LogType.Warning); 
    }
    #endregion

    #region NormalLog
    [System.Diagnostics.Conditional("SA_DEV_DEBUG")]
    public static void Log(string format, params object[] args)
    {
        // Same flow as the LogWarning format overload, reported at Log level in both the console
        // and the file header.
        string log_text = format;

        if (args != null && args.Length > 0)
        {
            log_text = string.Format(format, args);
        }

        if (CheckBuildMessage())
        {
            log_text = BuildMessage(log_text);
        }
        if (CheckFlag(DebugFlag.Log)) UnityEngine.Debug.Log(log_text);
        CheckAndWriteFileLog(log_text, LogType.Log); 
    }

    [System.Diagnostics.Conditional("SA_DEV_DEBUG")]
    public static void Log(object obj)
    {
        string log_text = obj.ToString();

        if (CheckBuildMessage())
        {
            log_text = BuildMessage(log_text);
        }
        if (CheckFlag(DebugFlag.Log)) UnityEngine.Debug.Log(log_text);
        CheckAndWriteFileLog(log_text, LogType.Log);
    }
    #endregion

    #region ErrorLog
    [System.Diagnostics.Conditional("SA_DEV_DEBUG")]
    public static void LogError(string format, params object[] args)
    {
        // Same flow again at Error level; the file header reads "LogError".
        string log_text = format;

        if (args != null && args.Length > 0)
        {
            log_text = string.Format(format, args);
        }

        if (CheckBuildMessage())
        {
            log_text = BuildMessage(log_text);
        }
        if (CheckFlag(DebugFlag.Log)) UnityEngine.Debug.LogError(log_text);
        CheckAndWriteFileLog(log_text, LogType.Error);
    }

    [System.Diagnostics.Conditional("SA_DEV_DEBUG")]
    public static void LogError(object obj)
    {
        string log_text = obj.ToString();

        if (CheckBuildMessage())
        {
            log_text = BuildMessage(log_text);
        }
        if (CheckFlag(DebugFlag.Log)) UnityEngine.Debug.LogError(log_text);
        CheckAndWriteFileLog(log_text, LogType.Error);
    }
    #endregion

    #region FILE
    /// <summary>
    /// 获取log保存地址
    /// </summary>
    /// <returns>搭配可写的路径</returns>
    public static string GetPathSaveFile()
    {
        string path = string.Empty;

        // Outside the editor, logs go under persistentDataPath. In the editor, dataPath is the
        // project's Assets folder and is trimmed below.
        if (!Application.isEditor)
        {
            path = string.Format("{0}/DebugLog/", Application.persistentDataPath);
        }
        //editor 情况下将log放置到Unity3D/DebugLog/
        else
        {            
            string assets_path = Application.dataPath;
            // Cuts at the last '/', which drops the Assets segment: /Work/Game/Assets becomes
            // /Work/Game, giving /Work/Game/DebugLog/. If there is no '/', the path stays
            // unchanged.
            for (int idx = assets_path.Length - 1; idx >= 0; idx--)
            {
                if (assets_path[idx] == '/')
                {
                    assets_path = assets_path.Substring(0, idx);
                    break;
                }
            }
            path = string.Format("{0}/DebugLog/", assets_path);
        }

        return path;
    }

    /// <summary>
    /// Used only to label file entries; inside this class it hides UnityEngine.LogType.
    /// </summary>
    private enum LogType
    {
        Log,
        Warning,
        Error,
    }    

    /// <summary>
    /// 是否需要输出到日志文件
    /// </summary>
    private static void CheckAndWriteFileLog(string log_text, LogType eType)
    {
        // Checks only the WriteFile bit, independent of the Log bit.
        if (!CheckFlag(DebugFlag.WriteFile))
        {
            return;
        }        

        WriteFileLog(BuildFileMessage(log_text, eType));
    }

    private static void WriteFileLog(string log_text)
    {
        try
        {
            string filename = CreateFileName();
            // The file is opened and closed for every entry, so each entry is on disk once the
            // call returns. A failure becomes a Unity warning instead of an exception for the
            // caller.
            using (FileStream fs = new FileStream(filename, File.Exists(filename) ? FileMode.Append : FileMode.Create))
            {
                using (StreamWriter sw = new StreamWriter(fs))
                {
                    sw.WriteLine(log_text);
                }
            }
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.LogWarning(string.Format("WriteFileLog fail e : {0}", ex.Message));
        }        
    }

    /// <summary>
    /// 将日志写入指定文件中
    /// </summary>
    /// <param name="log_text">写入日志内容</param>
    /// <param name="file_name">指定文件名</param>
    public static void WriteFileLog(string log_text, string file_name, bool append)
    {
        // This method is neither conditional nor gated by the flag, so it writes in any build
        // whenever a name is given. An empty name returns without writing.
        if (string.IsNullOrEmpty(file_name))
        {
            return;
        }

        try
        {
            string filename = CreateFileName(file_name);

            // Appends only when asked and the file exists. Otherwise FileMode.Create truncates an
            // existing file, so append set to false replaces its contents.
            if (append && File.Exists(filename))
            {
                using (FileStream fs = new FileStream(filename, FileMode.Append))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.WriteLine(log_text);
                    }
                }
            }
            else
            {
                using (FileStream fs = new FileStream(filename, FileMode.Create))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.WriteLine(log_text);
                    }
                }
            }            
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.LogWarning(string.Format("WriteFileLog fail e : {0}", ex.Message));
        }
    }
    #endregion
    #endregion
}
