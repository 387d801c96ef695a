/// <summary>
/// Empty public class that declares no fields, methods or behaviour.
/// </summary>
public class GeneralSharingiOSBridge
{
}
