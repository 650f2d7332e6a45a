/// <summary>
/// The level's generator; its object is named "RoomFirstDungeonGenerator".
/// </summary>
public class RoomFirstDungeonGenerator : SimpleRandomWalkDungeonGenerator
{
}
