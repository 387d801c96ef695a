/// <summary>
/// Plain data class with one int and one string property and no behavior.
/// </summary>
public class TestXMLConfig
{
    public int IntValue  {  get;   set; }
    public string StringValue  {  get;   set; }
}
