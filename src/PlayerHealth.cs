public class PlayerHealth
{
    public float health;

    public PlayerHealth(float health)
    {
        this.health = health;
    }
}
