public partial class FireParticles4
{
    /// <summary>
    /// Public, so Unity serializes it and a scene can set the reference.
    /// </summary>
    public UnityEngine.GameObject ParticleA;
}
