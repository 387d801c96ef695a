/// <summary>
/// A key with its value, e.g. a localization entry's name and its text.
/// </summary>
public class ek<TKey, TValue>
{
    public ek(TKey header, TValue children)
    {
        Header = header;
        Children = children;
    }

    public TKey Header { get; private set; }

    public TValue Children { get; private set; }
}
