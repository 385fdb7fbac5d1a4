/// <summary>Told when its object goes into a portal and when it comes out.</summary>
public interface ITeleportation
{
	void mTeleportate(Portal portal);
	void mTeleportationFinished(Portal portal);
}
