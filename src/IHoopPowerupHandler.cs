/// <summary>
/// Gate asked by PowerUpManager before a power-up is used.
/// </summary>
public interface IHoopPowerupHandler
{
    bool CanUsePowerup(HoopPowerUp powerup);
}
