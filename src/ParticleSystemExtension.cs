using UnityEngine;

public static class ParticleSystemExtension
{
     //Whether or not particles are emitted
     public static void EnableEmission(this ParticleSystem particleSystem, bool enabled)
     {
          // The emission module is a handle; setting its fields changes the system without being
          // assigned back.
          var em = particleSystem.emission;
          em.enabled = enabled;
     }

     //The amount of particles emitted by the particle system based on time
     public static float GetEmissionRate(this ParticleSystem particleSystem)
     {
          return particleSystem.emission.rate.constantMax;
     }

     public static void SetEmissionRate(this ParticleSystem particleSystem, float emissionRate)
     {
          var em = particleSystem.emission;
          var rate = em.rate;
          // Only constantMax is set; the rate curve's other values stay as they are.
          rate.constantMax = emissionRate;
          em.rate = rate;
     }
 }
