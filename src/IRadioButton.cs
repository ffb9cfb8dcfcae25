/// <summary>
/// Radio button contract with a settable boolean Value and a settable name.
/// </summary>
public interface IRadioButton
{
    bool Value
    {
        get;
        set;
    }

    string name
    {
        get;
        set;
    }
}
