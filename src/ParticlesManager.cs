/*
 * Spawns a copy of a particle prefab at a transform's position, with identity rotation.
 */
using UnityEngine;
using TigerForge;

public class ParticlesManager : MonoBehaviour
{

    public GameObject BloodParticle;
    public GameObject Hit;

    public void ParticleInstantiate(GameObject Particle, Transform Position)
    {
        Instantiate(Particle, Position.position, Quaternion.identity);
    }
    public void ParticleInstantiate(GameObject Particle, Transform Position, Vector3 Direction, float Offset)
    {
        // Direction is used unscaled: length 2 with Offset 1.5 shifts the spawn 3 units.
        Instantiate(Particle, Position.position + Direction * Offset, Quaternion.identity);
    }

}
