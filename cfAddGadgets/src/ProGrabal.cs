/// <summary>
/// Holds process-wide state as static fields that any code can read or overwrite. Strings start
/// empty and ints start at zero, and nothing here resets them.
/// </summary>
public class ProGrabal
{
    public static string SelectedProfileName = "";
    public static string AddNewName = "";
    public static string IconName = "";
    public static string stWndHandle = "";
    public static int NumDBProfile = 0;
    public static int ProfileIndex = 0;
    public static int SlectedProfileDevIndex = 0;
    public static int SlectedLANIndex = 0;
    public static int SlectedWANIndex = 0;
    public static int SlectedDIALIndex = 0;
    public static int SlectedBLUEIndex = 0;
    public static int SlectedUWBIndex = 0;
    public static int LastW = 0;
}
