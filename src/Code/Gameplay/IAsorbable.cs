/// <summary>A power that an Absorb takes in when its owner steps on it.</summary>
public interface IAsorbable
{
    /// <summary>
    /// Absorb sends this by name ("mAbsorb"), so renaming it breaks the call.
    /// </summary>
    void mAbsorb(Absorb absorber);
}
