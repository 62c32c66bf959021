/// <summary>
/// Human body variants, with Unknown as the default zero value.
/// </summary>
public enum EHumanType {
    Unknown, Slim, Fat, Headless
}
