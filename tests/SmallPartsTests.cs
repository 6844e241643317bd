/*
 * Checks three small components on objects built outside any scene. Make creates a named object,
 * optionally under a parent, and adds the component inside EngineLoop.Build. Each test resets the
 * loop first and then advances it with Step or Run.
 */
using UnityEngine;
using Xunit;

public class SmallPartsTests
{
    static T Make<T>(string name, Transform parent = null) where T : Component, new()
    {
        T made = null;
        EngineLoop.Build(() =>
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent);
            made = go.AddComponent<T>();
        });
        return made;
    }

    [Fact]
    public void EscapeReleasedHidesThePanel()
    {
        EngineLoop.Reset();
        GoAwayAtEscapeKey panel = Make<GoAwayAtEscapeKey>("Panel");
        // One step with no key input leaves the panel up; only after Escape is released does the
        // next step hide it.
        EngineLoop.Step();
        Assert.True(panel.gameObject.activeSelf);
        Input.ReleaseKey(KeyCode.Escape);
        EngineLoop.Step();
        Assert.False(panel.gameObject.activeSelf);
    }

    [Fact]
    public void LoadingImagesHideAfterTwoSecondsOrSevenUnderTheBigCanvas()
    {
        EngineLoop.Reset();
        // The parent's name sets the delay: an image under Canvas hides after 2 s, and one under
        // Big Image Canvas after 7 s.
        load small = Make<load>("Image", new GameObject("Canvas").transform);
        load big = Make<load>("Image", new GameObject("Big Image Canvas").transform);
        EngineLoop.Run(2.1f);
        Assert.False(small.gameObject.activeSelf);
        Assert.True(big.gameObject.activeSelf);
        EngineLoop.Run(5f);
        Assert.False(big.gameObject.activeSelf);
    }

    [Fact]
    public void ParticlesSpawnUnrotatedAtTheTransformOrAheadOfIt()
    {
        EngineLoop.Reset();
        ParticlesManager particles = Make<ParticlesManager>("Particles");
        GameObject blood = EngineLoop.Prefab(new GameObject("Blood"));
        Transform at = new GameObject("Hit").transform;
        at.position = new Vector3(1, 2, 3);
        at.rotation = Quaternion.Euler(0, 90, 0);
        // The clone takes the transform's position but not its rotation: its forward stays world
        // +z although the transform faces +x.
        particles.ParticleInstantiate(blood, at);
        GameObject made = GameObject.Find("Blood(Clone)");
        Assert.Equal(at.position, made.transform.position);
        Assert.Equal(Vector3.forward, made.transform.forward);
        // The clone is destroyed and the loop stepped, so the next Find can't return this clone.
        Object.Destroy(made);
        EngineLoop.Step();
        // The offset follows world +z, not the transform's facing: 0.5 along Vector3.forward moves
        // z from 3 to 3.5.
        particles.ParticleInstantiate(blood, at, Vector3.forward, 0.5f);
        Assert.Equal(new Vector3(1, 2, 3.5f), GameObject.Find("Blood(Clone)").transform.position);
    }
}
