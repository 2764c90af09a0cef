/// <summary>
/// Delegate for a void callback that receives one UtilProperty per call.
/// </summary>
public delegate void FroeachPropertyExec(UtilProperty property);
