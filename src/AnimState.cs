/// <summary>
/// Names the animation states a character can play, from attack through fury.
/// </summary>
public enum AnimState {
    Attack,
    Death,
    Ready,
    Walk,
    Idle,
    Hit,
    FinishHit,
    FinishHit2,
    Fury
}
