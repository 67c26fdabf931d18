/*
 * Gives app information; the package name comes back empty and the version code stays zero.
 */
using UnityEngine;

/// <summary>
/// 工具类
/// </summary>
public class Utils {
    private static string pkgName = "";
    private static int verCode = 0;
    
    public static string getPackageName() {
        return "";
    }

    public static int getVerCode() {
        return verCode;
    }
}
