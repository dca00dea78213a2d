/*
 * The water movement type a WaterPlusScript is set to. Nothing reads it yet.
 */
public enum WaterMovementType
{
}
