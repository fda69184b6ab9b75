/// <summary>
/// A player's tower on the grid: enemies that reach it stop and hit it until it falls.
/// </summary>
public class PlayerTower : LivingEntity
{
    public void TakeHit(float damage)
    {
        TakeDamage(damage);
    }
}
