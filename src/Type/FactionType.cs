/*
 * Holds the faction enum, which declares no values, in the Type namespace beside ActionType.
 */
namespace Type {
    public enum FactionType {
    }
}
