/// <summary>
/// Two answer kinds, integer or text; AT_INT is 0, the default.
/// </summary>
public enum AnswerType
{
    AT_INT,
    AT_TEXT,
}
