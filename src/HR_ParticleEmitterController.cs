/*
 * Each frame, sets the smoke emission rate to EmissionRate times the vehicle's current speed.
 */
using UnityEngine;
using EVP;

[RequireComponent(typeof(VehicleController))]
public class HR_ParticleEmitterController : MonoBehaviour
{
    public ParticleSystem SmokeParticle;
    [Range(0, 1)]
    public float EmissionRate;
    VehicleController _controller;
    ParticleSystem.EmissionModule _emissionModule;

    void Awake()
    {
        // The emission module is a struct handle, so writes through this cached copy still reach
        // SmokeParticle.
        _emissionModule = SmokeParticle.emission;
        _controller = GetComponent<VehicleController>();
    }

    void Update()
    {
        // Example: EmissionRate 0.5 at speed 20 gives rateOverTime 10.
        _emissionModule.rateOverTime = EmissionRate * _controller.speed;
    }
}
