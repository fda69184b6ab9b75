/// <summary>
/// A deck entry of DataManager's inspector arrays.
/// </summary>
[System.Serializable]
public class PlayerDeckStats
{
}
