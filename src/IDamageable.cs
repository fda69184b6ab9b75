/// <summary>
/// Contract for objects initialised with level, HP and gold cost, then damaged.
/// </summary>
public interface IDamageable
{
    void TakeDamage(float damage);
    void Init(int lev, int HP, int MobGoldCost);
}
