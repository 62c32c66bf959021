/// <summary>
/// Camera animation identifiers for fury, finish, knight finish and prepared view.
/// </summary>
public enum CameraAnim {
    FURY, FINISH, FINISH_KNIGHT, PREPARE_VIEW
}
