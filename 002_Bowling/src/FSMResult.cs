/// <summary>
/// State machine step results; Continiue is 0, the default value.
/// </summary>
public enum FSMResult
{
    Continiue = 0,
    Finished = 1,
    Cancel = 2,
}
