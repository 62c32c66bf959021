/// <summary>
/// Camera effect choice: none, quake or action camera, defaulting to None.
/// </summary>
public enum ECameraEffect {
    None, Quake, ActionCam
}
