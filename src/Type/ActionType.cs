namespace Type {
    /// <summary>
    /// ActionCanvas indexes its sprites by this order. None is what an unfilled slot holds.
    /// </summary>
    public enum ActionType {
        None,
        MoveLeft,
        MoveRight,
        MoveUp,
        MoveDown,
        Wait
    }
}
