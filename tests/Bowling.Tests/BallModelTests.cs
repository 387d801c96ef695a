using Models;
using UnityEngine;
using Xunit;

/// <summary>Job 14: a ball's shop and player values turned into the physics ball's mass, inertia and centre of mass.</summary>
public class BallModelTests : GameTest
{
    public BallModelTests() => LoadGameData();

    public override void Dispose()
    {
        ClientItemManager.customballsitem.Remove(9002);
        ClientItemManager.customballsshop.Remove(9002);
        base.Dispose();
    }

    [Fact]
    public void BallValuesSetThePhysicsBallAtLaunch()
    {
        var ball = new mdl_Item_Ball { item_id = 9002, spinType = SpinType.TWEENER, power = 2.4f };
        var shop = new mdl_Shop_Item_Ball { itm_id = 9002, RGmin = 2.5f, RGmax = 2.6f, centerMassDisp = 0.01f, power = 3f,
            centerMassRotation = new[] { Vector3.zero, new Vector3(0, 90, 0), Vector3.zero } };
        ClientItemManager.customballsitem[9002] = ball;
        ClientItemManager.customballsshop[9002] = shop;
        var holder = new GameObject("RunPsycsTest");
        holder.SetActive(false);
        var psycs = holder.AddComponent<RunPsycsTest>();
        psycs.sphere = new GameObject("Sphere");
        Rigidbody body = psycs.sphere.AddComponent<Rigidbody>();

        psycs.setBallPhysParams(9002);

        // Power 3 + 2.4 rounds to 5: a 14 lb ball; radii of gyration in inches.
        float mass = 14 * 0.45359236f;
        Assert.Equal(mass, BallDescription.getMass(shop, ball), 5);
        float inch2 = 0.0254f * 0.0254f;
        Assert.Equal(2.6f * 2.6f * mass * inch2, body.inertiaTensor.x, 7);
        Assert.Equal(2.6f * 2.6f * mass * inch2, body.inertiaTensor.y, 7);
        Assert.Equal(2.5f * 2.5f * mass * inch2, body.inertiaTensor.z, 7);
        // The centre of mass is moved by centerMassDisp along the direction of the spin type's rotation.
        Assert.Equal(0.01f, body.centerOfMass.x, 5);
        Assert.Equal(0f, body.centerOfMass.z, 5);

        // Power sums outside 1..16 keep the minimum weight; 10 and above are 17 lb.
        ball.power = 0; shop.power = 0;
        Assert.Equal(GameParams.MIN_WEIGHT * 0.45359236f, BallDescription.getMass(shop, ball), 5);
        ball.power = 8; shop.power = 8;
        Assert.Equal(17 * 0.45359236f, BallDescription.getMass(shop, ball), 5);
    }
}
