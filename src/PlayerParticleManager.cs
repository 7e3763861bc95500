/*
 * Runs the player's particle effects: a continuous trail, a landing puff, a death burst and a
 * teleport burst. Every renderer starts with the top material; switchSide swaps the materials,
 * mirrors the trail and turns the jump emitter when the player changes side, and resetParticles
 * restores the top-side setup. The teleport burst gets its new material and reversed gravity only
 * after its duration has passed, and it is deactivated then. It sits next to the player's
 * SpriteRenderer, whose extents place the trail.
 */
using UnityEngine;
using System.Collections;

public class PlayerParticleManager : MonoBehaviour
{
    public Material topParticleMaterial;
    public Material bottomParticleMaterial;
    public ParticleSystem trailParticle;
    public ParticleSystem jumpParticle;
    public ParticleSystem deathParticle;
    public ParticleSystem teleportParticle;

    /// <summary>
    /// A particle module is a handle onto the particle system, so toggling enabled on this stored
    /// copy switches the trail's emission itself.
    /// </summary>
    private ParticleSystem.EmissionModule trailParticleEmmision;
    private ParticleSystemRenderer trailParticleRenderer;
    private ParticleSystemRenderer jumpParticleRenderer;
    private ParticleSystemRenderer deathParticleRenderer;
    private ParticleSystemRenderer teleportParticleRenderer;
    private float playerSpriteWidth, playerSpriteHeight;
    private Vector3 initialPositionTrailParticle;

    private void Awake()
    {
        trailParticleEmmision = trailParticle.emission;
        trailParticleRenderer = trailParticle.GetComponent<ParticleSystemRenderer>();
        jumpParticleRenderer = jumpParticle.GetComponent<ParticleSystemRenderer>();
        deathParticleRenderer = deathParticle.GetComponent<ParticleSystemRenderer>();
        teleportParticleRenderer = teleportParticle.GetComponent<ParticleSystemRenderer>();
        
        trailParticleRenderer.material = topParticleMaterial;
        jumpParticleRenderer.material = topParticleMaterial;
        deathParticleRenderer.material = topParticleMaterial;
        teleportParticleRenderer.material = topParticleMaterial;

        // bounds.extents are half the sprite's width and height, used below to put the trail at
        // the sprite's back bottom corner.
        playerSpriteWidth = GetComponent<SpriteRenderer>().bounds.extents.x;
        playerSpriteHeight = GetComponent<SpriteRenderer>().bounds.extents.y;
    }

    private void Start()
    {
        // Example: player at (-5, 0.85) with extents (0.5, 0.5) puts the trail at (-5.5, 0.65);
        // this spot is saved for resetParticles.
        trailParticle.transform.position = new Vector3(transform.position.x - playerSpriteWidth,
            transform.position.y - playerSpriteHeight + 0.3f, trailParticle.transform.position.z);

        initialPositionTrailParticle = trailParticle.transform.position;
    }

    //  used to change teleport material to match the ground
    IEnumerator changeTeleportParticle(bool topSide)
    {
        // Waiting the configured duration lets the burst at the old side finish with the old
        // material before it is swapped.
        yield return new WaitForSeconds(teleportParticle.duration);

        teleportParticleRenderer.material = (topSide) ? topParticleMaterial : bottomParticleMaterial;
        // The sign flips on every side change; resetParticles makes it positive again.
        teleportParticle.gravityModifier *= -1;
        // Left inactive so that spawnTeleportParticle's SetActive(true) turns it on again from an
        // inactive state.
        teleportParticle.gameObject.SetActive(false);
    }

    public void switchSide(bool topSide)
    {
        StartCoroutine(changeTeleportParticle(topSide));
        
        // Trail y is mirrored like the player's position on a flip; x stays at the back edge.
        trailParticle.transform.position = new Vector3(transform.position.x - playerSpriteWidth, trailParticle.transform.position.y*-1, trailParticle.transform.position.z);
        trailParticleRenderer.material = (topSide) ? topParticleMaterial : bottomParticleMaterial;
        jumpParticleRenderer.material = (topSide) ? topParticleMaterial : bottomParticleMaterial;
        // Euler(-90, 0, 0) turns the emitter's forward (+z) to +y and Euler(90, 0, 0) turns it to
        // -y, so the jump puffs point away from the floor on each side.
        jumpParticle.transform.rotation = (topSide) ? Quaternion.Euler(-90, 0, 0) : Quaternion.Euler(90, 0, 0);
        deathParticleRenderer.material = (topSide) ? topParticleMaterial : bottomParticleMaterial;

    }

    public void resetParticles()
    {
        // reset trail particle position
        trailParticle.transform.position = initialPositionTrailParticle;

        // reset materials
        trailParticleRenderer.material = topParticleMaterial;
        jumpParticleRenderer.material = topParticleMaterial;
        deathParticleRenderer.material = topParticleMaterial;
        teleportParticleRenderer.material = topParticleMaterial;

        // reset particle graivty
        if (teleportParticle.gravityModifier < 0)
        {
            teleportParticle.gravityModifier *= -1;
        }
        
        // reset death particle
        deathParticle.gameObject.SetActive(false);
    }

    public void enableTrailParticle()
    {
        trailParticleEmmision.enabled = true;
    }

    public void disableTrailParticle()
    {
        trailParticleEmmision.enabled = false;
    }

    public void spawnTeleportParticle()
    {
        teleportParticle.transform.position = new Vector3(
            transform.position.x,
            transform.position.y,
            teleportParticle.transform.position.z);

        teleportParticle.gameObject.SetActive(true);
    }

    public void spawnJumpParticle(Collision2D collision, ContactPoint2D collisionPoint)
    {
        // Each landing gets its own copy, parented to the square it hit so it moves with the
        // obstacle, and destroyed after 3 seconds. The copy keeps the template's current material
        // and rotation.
        GameObject particle = Instantiate(jumpParticle.gameObject);

        particle.transform.parent = collision.gameObject.transform;

        // The sign of the contact's y, not topSide, picks the side: above 0 the puff goes 0.6
        // below the player's center, otherwise 0.6 above it.
        if (collisionPoint.point.y > 0)
        {
            particle.transform.position = new Vector3(
           transform.position.x,
           transform.position.y - 0.6f,
           jumpParticle.transform.position.z);
        }
        else
        {
            particle.transform.position = new Vector3(
           transform.position.x,
           transform.position.y + 0.6f,
           jumpParticle.transform.position.z);
        }

        Destroy(particle, 3f);
    }

    public void spawnDeathParticle()
    {
        // Turning it off first, then on again at the player's current position, restarts the burst
        // even if the last one was still active.
        deathParticle.gameObject.SetActive(false);

        deathParticle.transform.position = new Vector3(
            transform.position.x,
            transform.position.y,
            deathParticle.transform.position.z);

        deathParticle.gameObject.SetActive(true);

       
    }

}
