/*
 * What the boss's hands are doing. Boss_Script sets it on its hands; Boss_HandMovements moves by it.
 */
public enum HandState
{
    Waving,
    Punching,
    Chasing
}
