/// <summary>
/// Callback that receives a server file's contents as a byte array.
/// </summary>
public delegate void ServerFileUpdoad(byte[] data);
