/*
 * Describes one bowling ball: its inspector-set defaults (radius-of-gyration limits,
 * centre-of-mass offset, per-spin-type drilling and angular-velocity rotations, polishing) and the
 * player's current copies of them, held in the fields and arrays whose names end in C. loadState
 * fills the C arrays from CrossPrefs, or from the defaults on a first run. saveState and
 * resetToDefaults write them back under keys built from "ball_" plus id. The drilling, break and
 * drilling-angle methods turn Euler rotations into directions from Vector3.forward and compare
 * them around the spin axis. prepareIndication applies the resulting rotations to named child
 * transforms of a ball model, and static overloads do the same maths on the shop models
 * mdl_Item_Ball and mdl_Shop_Item_Ball.
 */
using UnityEngine;
using Models;
[System.Serializable]
public class BallDescription
{
    public const string ballKeyPrefix = "BallName";
    public int id;
    public float RGmin;
    public float RGmax;
    public float centerMassDisp;
    /// <summary>
    /// Indexed by (int)SpinType, like every per-spin-type array here; each entry is an Euler
    /// rotation that is applied to Vector3.forward to get a direction.
    /// </summary>
    public Vector3[] centerMassRotation;
    /// <summary>
    /// Default pin direction per spin type, as Euler angles; drillingRotationC holds the player's
    /// current drilling, and rotateDrilling always starts from these defaults.
    /// </summary>
    public Vector3[] drillingRotation;
    /// <summary>
    /// Unity does not serialize this private field, so it stays null until loadState allocates it;
    /// every method that reads it needs loadState to have run first.
    /// </summary>
    Vector3[] drillingRotationC;
    public float number;
    public float angularVelocityModuleRegular;
    public int oilIdAdditional = 1;
    /// <summary>
    /// Throw counters, persisted by saveState and read back at the start of loadState, where a
    /// missing value gives 0.
    /// </summary>
    [HideInInspector]
    public int throughtCountTotal;
    [HideInInspector]
    public int throughtCountOil;
    [HideInInspector]
    public int throughtCountDamage;
    public int oilIdForThisBall = 0;
    public float velocityPercent = 0.05f;
    [HideInInspector]
    public bool inited;
    public SpinType spinType = SpinType.STROKER;
    public Vector3[] angularVelocityRotation;
    /// <summary>
    /// Current angular-velocity rotations, also allocated only by loadState;
    /// getAngularVelocityRotation and the drilling maths read from here, not from the defaults.
    /// </summary>
    Vector3[] angularVelocityRotationC;
    public Vector3[] angularRotationGloveZ;
    public Vector3[] angularRotationGloveY;
    /// <summary>
    /// Current glove rotations, copied from angularRotationGloveZ and angularRotationGloveY on a
    /// first load or reset, and persisted per spin type.
    /// </summary>
    [HideInInspector]
    public Vector3[] angularRotationGloveZC;
    [HideInInspector]
    public Vector3[] angularRotationGloveYC;
    public BallTypes ballType = BallTypes.REGULAR;
    public Polishing polishing = Polishing.DUST;
    /// <summary>
    /// Current polishing; polishing is the default that a first load and resetToDefaults copy into
    /// it.
    /// </summary>
    [HideInInspector]
    public Polishing polishingC = Polishing.DUST;
    public string price;
    public static float dirty = 0.2f;
    public bool isAvailable;
    public bool isOnReturner;
    public GameObject mirrorRenderer;
    public GameObject onReturnerRenderer;
    public GameObject ballRenderer;
    public GameObject vikatRenderer;
    /// <summary>
    /// Localized name looked up under ballKeyPrefix plus id, so id 3 reads the text stored under
    /// "BallName3".
    /// </summary>
    public  string name
    {
        get
        {
            return SpriteTextHelper.GetTextFromXMLByKey(BallDescription.ballKeyPrefix + id.ToString());
        }
    }
    //paint fingers
    public static void colorFingers(GameObject model,mdl_Shop_Item_Ball itmBall)
    {
        // A null item leaves the model untouched; otherwise the model must contain both thumb-hole
        // children, since their renderers are read directly.
        if (itmBall != null)
        {
            Transform thumbs_many = model.transform.Find("ball_holes_thumbs");
            Transform thumbs_one = model.transform.Find("ball_holes_thumbs_one");
            thumbs_many.GetComponent<Renderer>().material.color = itmBall.thumbsColorSmall;
            thumbs_one.GetComponent<Renderer>().material.color = itmBall.thumbsColorBig;
        }
    }
    //==========================================================================
    //  WEIGHT
    //==========================================================================
    public Vector3 getCenterMass()
    {
        // Uses the ball's current spinType.
        return getCenterMass(spinType);

    }
    //for shop only!
    public static Vector3 getCenterMass(Models.mdl_Item_Ball bd, Models.mdl_Shop_Item_Ball bdShop)
    {
        // Shop variant: the spin type comes from the owned item, while the rotation table and
        // displacement come from the shop entry.
        Vector3 v = bdShop.centerMassRotation[(int)bd.spinType];
        Vector3 com = (Quaternion.Euler(v)) * Vector3.forward * bdShop.centerMassDisp;
        return com;
    }
    //==========================================================================
    //  WEIGHT
    //==========================================================================
    public Vector3 getCenterMass(SpinType ctype)
    {
        // Turns the spin type's Euler angles into a direction and scales it; for example, rotation
        // (0, 90, 0) with centerMassDisp 0.5 gives (0.5, 0, 0).
        Vector3 v = centerMassRotation[(int)ctype];
        Vector3 com =(Quaternion.Euler(v)) * Vector3.forward * centerMassDisp;
        
        return com;
    }
    //==========================================================================
    //  CENTER MASS ROTATION
    //==========================================================================
    public Vector3 getCenterMassRotation(SpinType ctype)
    {
        // Default centre-of-mass rotation; unlike drilling and angular velocity, it has no current
        // copy.
        return centerMassRotation[(int)ctype];
    }
    //==========================================================================
    //  BREAKPOINT
    //==========================================================================
    public float getCurrentAngleBreak(SpinType stype)
    {
        // Break angle: the default pin p and the current pin are both projected onto the plane
        // perpendicular to the spin axis, and the angle between the projections is returned in
        // degrees, from 0 to 180, without sign.
        Vector3 pin = drillingRotation[(int)stype];
        Vector3 pinCurrent = drillingRotationC[(int)stype];

        Vector3 av = getAngularVelocityRotation(stype);

        Vector3 bvecc = Vector3.forward;
        bvecc = Quaternion.Euler(av) * bvecc;

        Vector3 pvecc = Vector3.forward;
        pvecc = Quaternion.Euler(pinCurrent) * pvecc;

        Vector3 p = Vector3.forward;
        p = Quaternion.Euler(pin) * p;

        // Subtracting the component along the unit axis bvecc leaves the part of each pin
        // direction that lies in the rotation plane.
        Vector3 normalP = (p - Vector3.Dot(p, bvecc) * bvecc);
        Vector3 normalC = (pvecc - Vector3.Dot(pvecc, bvecc) * bvecc);
        normalP.Normalize();
        normalC.Normalize();
        float dif = Mathf.Acos(Vector3.Dot(normalP, normalC));
        
        // Acos gives NaN when rounding pushes the dot product just outside -1..1; that case is
        // read as no change.
        if (float.IsNaN(dif))
        {
            dif = 0;
        }

        dif *= Mathf.Rad2Deg;

        return dif;
    }
    //==========================================================================
    //  DRILLING ANGLE
    //==========================================================================
    public float getCurrentAngleDrill(SpinType stype)
    {
        // Returns, in degrees, the default pin's angle from the spin axis minus the current pin's
        // angle from it; a default of 30° and a current 45° give -15.
        Vector3 pin = drillingRotation[(int)stype];
        Vector3 pinCurrent = drillingRotationC[(int)stype];

        Vector3 av = getAngularVelocityRotation(stype);

        Vector3 pvec = Vector3.forward;
        pvec = Quaternion.Euler(pinCurrent) * pvec;

        Vector3 p = Vector3.forward;
        p = Quaternion.Euler(pin) * p;

        Vector3 a = Vector3.forward;
        a = Quaternion.Euler(av) * a;

        float d = Mathf.Acos(Vector3.Dot(p, a));
        float d2 = Mathf.Acos(Vector3.Dot(pvec, a));

        // Each acos is guarded on its own, so a NaN on one side counts as 0 while the other side
        // keeps its value.
        if (float.IsNaN(d))
        {
            d = 0;
        }
        if (float.IsNaN(d2))
        {
            d2 = 0;
        }

        d = -(d2 - d);//kąt o jaki się obrócił po drillingu    

        d *= Mathf.Rad2Deg;

        return d;
    }
    //==========================================================================
    //  BREAKPOINT for SHOP ONLY
    //==========================================================================
    public static float getCurrentAngleBreak(Models.mdl_Item_Ball itm, Models.mdl_Shop_Item_Ball itmShop, SpinType stype)
    {
        // Same maths as the instance getCurrentAngleBreak, but the default pin comes from the shop
        // entry and the current pin and spin axis come from the owned item's C arrays.
        Vector3 pin = itmShop.drillingRotation[(int)stype];
        Vector3 pinCurrent = itm.drillingRotationC[(int)stype];

        Vector3 av = itm.angularVelocityRotationC[(int)stype];

        Vector3 bvecc = Vector3.forward;
        bvecc = Quaternion.Euler(av) * bvecc;

        Vector3 pvecc = Vector3.forward;
        pvecc = Quaternion.Euler(pinCurrent) * pvecc;

        Vector3 p = Vector3.forward;
        p = Quaternion.Euler(pin) * p;

        Vector3 normalP = (p - Vector3.Dot(p, bvecc) * bvecc);
        Vector3 normalC = (pvecc - Vector3.Dot(pvecc, bvecc) * bvecc);
        normalP.Normalize();
        normalC.Normalize();
        float dif = Mathf.Acos(Vector3.Dot(normalP, normalC));

        if (float.IsNaN(dif))
        {
            dif = 0;
        }

        dif *= Mathf.Rad2Deg;

        return dif;
    }
    //==========================================================================
    //  DRILLING ANGLE for SHOP ONLY
    //==========================================================================
    public static float getCurrentAngleDrill(Models.mdl_Item_Ball itm,Models.mdl_Shop_Item_Ball itmShop, SpinType stype)
    {
        // Same maths as the instance getCurrentAngleDrill, with the default pin from the shop
        // entry and the current pin and axis from the owned item.
        Vector3 pin_shoop = itmShop.drillingRotation[(int)stype];
        Vector3 pinCurrent = itm.drillingRotationC[(int)stype];
        Vector3 av = itm.angularVelocityRotationC[(int)stype];

        Vector3 pvec = Vector3.forward;
        pvec = Quaternion.Euler(pinCurrent) * pvec;

        Vector3 p = Vector3.forward;
        p = Quaternion.Euler(pin_shoop) * p;

        Vector3 a = Vector3.forward;
        a = Quaternion.Euler(av) * a;

        float d = Mathf.Acos(Vector3.Dot(p, a));
        float d2 = Mathf.Acos(Vector3.Dot(pvec, a));

        if (float.IsNaN(d))
        {
            d = 0;
        }
        if (float.IsNaN(d2))
        {
            d2 = 0;
        }

        d = -(d2 - d);//kąt o jaki się obrócił po drillingu    

        d *= Mathf.Rad2Deg;

        return d;
    }
    //==========================================================================
    //  DRILLING for SHOP ONLY
    //==========================================================================
    public static Vector3 rotateDrilling(float angle, float angle1, SpinType stype, Models.mdl_Item_Ball itm, Models.mdl_Shop_Item_Ball itmShop)
    {
        // Shop variant of rotateDrilling; it reads the axis from the owned item and never stores
        // the result.
        Vector3 pin = itmShop.drillingRotation[(int)stype];
        Vector3 av = itm.angularVelocityRotationC[(int)stype];

        Vector3 bvecc = Vector3.forward;
        bvecc = Quaternion.Euler(av) * bvecc;

        Vector3 pvecc = Vector3.forward;
        pvecc = Quaternion.Euler(pin) * pvecc;

        Quaternion q = Quaternion.AngleAxis(-angle, bvecc);
        pvecc = (q * pvecc);

        Vector3 osh = Vector3.Cross(pvecc, bvecc);

        q = Quaternion.AngleAxis(angle1, osh);
        pvecc = (q * pvecc);

        q = Quaternion.FromToRotation(Vector3.forward, pvecc);

        return q.eulerAngles;
    }
    //==========================================================================
    //  DRILLING CHANGING
    //==========================================================================
    public Vector3 rotateDrilling(float angle, float angle1, SpinType stype,bool save)
    {
        //angles from rotation chart
        Vector3 pin = drillingRotation[(int)stype];

        // Both rotations start from the default pin, not the current one, so angle and angle1 are
        // absolute offsets from the default drilling and repeated calls do not accumulate.
        Vector3 av = getAngularVelocityRotation(stype);

        Vector3 bvecc = Vector3.forward;
        bvecc = Quaternion.Euler(av) * bvecc;

        Vector3 pvecc = Vector3.forward;
        pvecc = Quaternion.Euler(pin) * pvecc;

        // First the pin swings by -angle degrees around the spin axis, which keeps its angle to
        // the axis; then it tilts by angle1 around the axis perpendicular to both pin and spin
        // axis, which changes that angle.
        Quaternion q = Quaternion.AngleAxis(-angle, bvecc);
        pvecc = (q * pvecc);

        Vector3 osh = Vector3.Cross(pvecc, bvecc);

        q = Quaternion.AngleAxis(angle1, osh);
        pvecc = (q * pvecc);

        // FromToRotation keeps only where the pin points, so the returned Euler angles carry no
        // twist about the pin.
        q = Quaternion.FromToRotation(Vector3.forward, pvecc);

        // With save false the rotation is only computed; with true it replaces the current
        // drilling for that spin type, which saveState then persists.
        if (save)
        {
            drillingRotationC[(int)stype] = q.eulerAngles;
        }

        return q.eulerAngles;
    }
    //==========================================================================
    //  DRILLING
    //==========================================================================
    public Vector3 getDrillingRotation(SpinType stype)
    {
        // Returns the player's current drilling, not the default.
        return drillingRotationC[(int)stype];
    }
    //==========================================================================
    //  RESET SPIN TYPES
    //==========================================================================
    public void resetAllowedSpinType()
    {

    }

    /// <summary>
    /// Kilograms per pound and metres per inch; getMass and getInertia use them to convert to SI
    /// units.
    /// </summary>
    public static float one_pound = 0.45359236f;

    public static float one_inch = 0.0254f;
    //==========================================================================
    //
    //  INERTIA
    //
    //==========================================================================
    public static Vector3 getInertia(Models.mdl_Item_Ball bd, Models.mdl_Shop_Item_Ball bdShop)
    {
        // Moments of inertia I = RG² · m, with RG given in inches and converted to metres: x and y
        // use RGmax, z uses RGmin. RGmax 2.5 with 15 lb (6.80 kg) gives 6.25 × 6.80 × 0.00064516 ≈
        // 0.0274 kg·m².
        Vector3 In = Vector3.zero;
        In.x = bdShop.RGmax;
        In.y = bdShop.RGmax;
        In.z = bdShop.RGmin;
        float mass = BallDescription.getMass(bdShop, bd);
        In.x = (In.x * In.x) * mass * BallDescription.one_inch * BallDescription.one_inch;
        In.y = (In.y * In.y) * mass * BallDescription.one_inch * BallDescription.one_inch;
        In.z = (In.z * In.z) * mass * BallDescription.one_inch * BallDescription.one_inch;
        return In;
    }
    public static Vector3 initialPIN = new Vector3(0, 0, 1);
    Vector3 calculatedInertiaTensor;
    //==========================================================================
    //
    //  BALL SPIN ALLOWED on our ball
    //
    //==========================================================================
    public bool allSpinTypesAllowed()
    {
        return false;

    }
    //==========================================================================
    //
    //  BALL SPIN ALLOWED on enemys ball
    //
    //==========================================================================
    public bool anySpinTypeAllowed()
    {
        return true;

    }

    public float maxVelocity;
    //==========================================================================
    //
    //  ANGULAR VELOCITY 
    //
    //==========================================================================
    public static Vector3 getAngularVelocity(Models.mdl_Item_Ball ball)
    {

        // Shop variant: the axis is the negative right vector of the inventory ball renderer,
        // scaled by the item's RPM.
        Vector3 avel = -InventaryData._instance.ballRenderer.transform.right * ball.RPM;

        return avel;

    }
    public float angularVecocityDiffPercent;

    public Vector3 getAngularVelocity(RunPsycsTest test)
    {
        float module = 0;
        Vector3 rotation = getAngularVelocityRotation(spinType);

         StyleDescription styleDescription = InventaryData._instance.getStyleDescription(spinType);
        bool comp = true;

        // Regular balls use their own fixed magnitude; other ball types take rpmMax from the style
        // description for the current spin type.
        if (ballType == BallTypes.REGULAR)
        {
            module = angularVelocityModuleRegular;
        }
        else
        {
                if (comp)
                {
                    module = styleDescription.rpmMax;
                }
                else
                {
                    module = styleDescription.rpmMin;
                }
        }

        // Forward scaled by the magnitude is turned by the current spin type's angular-velocity
        // rotation, treated as a direction in ballRenderer's local space, converted to world
        // space, and reversed.
        Vector3 v = Vector3.forward * module;

        Quaternion q = Quaternion.Euler(rotation);

        v = q * v;

        v = ballRenderer.transform.TransformDirection(v);

        v = -v;
        // A regular ball with id 1 keeps the magnitude but spins about world -x.
        if ((ballType == BallTypes.REGULAR) && id == 1)
        {
            float magn = v.magnitude;
            v = magn * (new Vector3(-1, 0f, 0.0f));//z góry!
        }

        return v;
    }
    //==========================================================================
    //
    //  GET MASS KG
    //
    //==========================================================================
    public static float getMass(Models.mdl_Shop_Item_Ball bd, Models.mdl_Item_Ball bdd)
    {
        // The rounded sum of shop power and item power picks a weight in pounds: 3.4 + 1.3 rounds
        // to 5, giving 14 lb, about 6.35 kg. Sums outside 1..16 keep GameParams.MIN_WEIGHT, which
        // is then also multiplied by one_pound.
        float weight = GameParams.MIN_WEIGHT;

        switch (Mathf.RoundToInt(bd.power + bdd.power))
        {
            case 1: weight = 11; break;
            case 2: weight = 12; break;
            case 3: weight = 13; break;
            case 4: weight = 13.5f; break;
            case 5: weight = 14; break;
            case 6: weight = 14.5f; break;
            case 7: weight = 15; break;
            case 8: weight = 16; break;
            case 9: weight = 16.5f; break;
            case 10: weight = 17; break;
            case 11: weight = 17f; break;
            case 12: weight = 17f; break;
            case 13: weight = 17f; break;
            case 14: weight = 17f; break;
            case 15: weight = 17f; break;
            case 16: weight = 17f; break;
        }
        weight *= one_pound;

        return weight;
    }
    //==========================================================================
    //
    //  SAVE STATE
    //
    //==========================================================================
    public void saveState()
    {
        // Every key starts with "ball_" plus id; booleans are stored as the strings "True" and
        // "False", which loadState reads back with bool.Parse.
        CrossPrefs.SetString("ball_" + id.ToString(), isOnReturner.ToString());
        CrossPrefs.SetInt("ball_" + id.ToString() + "_spin", (int)spinType);
        CrossPrefs.SetString("ball_" + id.ToString() + "_available", isAvailable.ToString());
        CrossPrefs.SetString("ball_" + id.ToString() + "_inited", inited.ToString());

        // These prefixes must match loadState's exactly. The rotAngular prefix has no trailing
        // underscore while the others have one, so saveVector's "_x" gives keys such as
        // "ball_2_rotAngular_0_x" and "ball_2_drilling_0__x".
        for (int i = 0; i < angularVelocityRotationC.Length; i++)
        {
            saveVector(angularVelocityRotationC[i], "ball_" + id.ToString() + "_rotAngular_" + i);
        }
        for (int i = 0; i < drillingRotationC.Length; i++)
        {
            saveVector(drillingRotationC[i], "ball_" + id.ToString() + "_drilling_" + i + "_");
        }
        for (int i = 0; i < angularRotationGloveZC.Length; i++)
        {
            saveVector(angularRotationGloveZC[i], "ball_" + id.ToString() + "_gloveZ_" + i + "_");
        }
        for (int i = 0; i < angularRotationGloveYC.Length; i++)
        {
            saveVector(angularRotationGloveYC[i], "ball_" + id.ToString() + "_gloveY_" + i + "_");
        }
        CrossPrefs.SetInt("ball_" + id.ToString() + "_polishing", (int)polishingC);
       
        CrossPrefs.SetInt("ball_" + id.ToString() + "_throughtTotal", throughtCountTotal);
        CrossPrefs.SetInt("ball_" + id.ToString() + "_throughtOil", throughtCountOil);
        CrossPrefs.SetInt("ball_" + id.ToString() + "_throughtDamage", throughtCountDamage);
    }
    //==========================================================================
    //
    //  RESET TO DEFAULTS
    //
    //==========================================================================
    public void resetToDefaults()
    {
        // Copies every default into its current counterpart and saves at once, so the reset
        // survives a restart; it needs the arrays that loadState allocated.
        for (int i = 0; i < angularVelocityRotationC.Length; i++)
        {
            angularVelocityRotationC[i] = angularVelocityRotation[i];
        }
        polishingC = polishing;
        for (int i = 0; i < drillingRotationC.Length; i++)
        {
            drillingRotationC[i] = drillingRotation[i];
        }
        for (int i = 0; i < angularRotationGloveZC.Length; i++)
        {
            angularRotationGloveZC[i] = angularRotationGloveZ[i];
        }
        for (int i = 0; i < angularRotationGloveYC.Length; i++)
        {
            angularRotationGloveYC[i] = angularRotationGloveY[i];
        }
        saveState();
    }
    //==========================================================================
    //
    //  LOAD IT ALL
    //
    //==========================================================================
    public void loadState()
    {
        // One slot per SpinType value minus one, indexed by (int)SpinType; the default arrays must
        // be at least this long, because a first load copies from them index by index.
        angularRotationGloveZC = new Vector3[System.Enum.GetValues(typeof(SpinType)).Length - 1];
        angularRotationGloveYC = new Vector3[System.Enum.GetValues(typeof(SpinType)).Length - 1];
        drillingRotationC = new Vector3[System.Enum.GetValues(typeof(SpinType)).Length - 1];
        angularVelocityRotationC = new Vector3[System.Enum.GetValues(typeof(SpinType)).Length - 1];

        // Counters are read whether or not the ball was inited before.
        throughtCountTotal = CrossPrefs.GetInt("ball_" + id.ToString() + "_throughtTotal", 0);
        throughtCountOil = CrossPrefs.GetInt("ball_" + id.ToString() + "_throughtOil", 0);
        throughtCountDamage = CrossPrefs.GetInt("ball_" + id.ToString() + "_throughtDamage", 0);

        // A missing key reads as "false", so a ball that was never saved takes the first-run
        // branch.
        string initedS = CrossPrefs.GetString("ball_" + id.ToString() + "_inited", "false");
        inited = bool.Parse(initedS);

        //reset
        if (!inited)
        {
           

            // First run: the current values start as the defaults, and saveState writes them
            // together with inited = true, so later loads take the else branch. isOnReturner,
            // isAvailable and spinType keep their inspector values and are saved as they are.
            for (int i = 0; i < angularVelocityRotationC.Length; i++)
            {
                angularVelocityRotationC[i] = angularVelocityRotation[i];
            }

            inited = true;
            polishingC = polishing;
            for (int i = 0; i < drillingRotationC.Length; i++)
            {
                drillingRotationC[i] = drillingRotation[i];
            }
            for (int i = 0; i < angularRotationGloveZC.Length; i++)
            {
                angularRotationGloveZC[i] = angularRotationGloveZ[i];
            }
            for (int i = 0; i < angularRotationGloveYC.Length; i++)
            {
                angularRotationGloveYC[i] = angularRotationGloveY[i];
            }

            saveState();


        }
        else
        {

            //load stuff
            string isOnReturnerS = CrossPrefs.GetString("ball_" + id.ToString(), "false");
            string isAvailableS = CrossPrefs.GetString("ball_" + id.ToString() + "_available", "false");
            // A missing spin key falls back to STROKER.
            spinType = (SpinType)CrossPrefs.GetInt("ball_" + id.ToString() + "_spin", (int)SpinType.STROKER);
            isOnReturner = bool.Parse(isOnReturnerS);
            isAvailable = bool.Parse(isAvailableS);


            for (int i = 0; i < angularVelocityRotationC.Length; i++)
            {
                getSavedVector(ref angularVelocityRotationC[i], "ball_" + id.ToString() + "_rotAngular_" + i);
                // getSavedVector yields zero for missing keys, so a zero angular-velocity rotation
                // is replaced by the default; drilling and glove rotations get no such fallback
                // and stay zero when unsaved.
                if (angularVelocityRotationC[i] == Vector3.zero)
                {
                    angularVelocityRotationC[i] = angularVelocityRotation[i];
                }
            }

            polishingC = (Polishing)CrossPrefs.GetInt("ball_" + id.ToString() + "_polishing", (int)Polishing.DUST);
            for (int i = 0; i < drillingRotationC.Length; i++)
            {
                getSavedVector(ref drillingRotationC[i], "ball_" + id.ToString() + "_drilling_" + i + "_");
            }

            for (int i = 0; i < angularRotationGloveZC.Length; i++)
            {
                getSavedVector(ref angularRotationGloveZC[i], "ball_" + id.ToString() + "_gloveZ_" + i + "_");
            }
            for (int i = 0; i < angularRotationGloveYC.Length; i++)
            {
                getSavedVector(ref angularRotationGloveYC[i], "ball_" + id.ToString() + "_gloveY_" + i + "_");
            }


        }
    }
    //==========================================================================
    //
    //  GET SAVED VECTOR3
    //
    //==========================================================================
    public static void getSavedVector(ref Vector3 v, string id)
    {
        // Each missing component reads as 0, so an unsaved vector comes back as Vector3.zero.
        v.x = CrossPrefs.GetFloat(id + "_x", 0);
        v.y = CrossPrefs.GetFloat(id + "_y", 0);
        v.z = CrossPrefs.GetFloat(id + "_z", 0);

    }
    //==========================================================================
    //
    //  SAVE VECTOR
    //
    //==========================================================================
    public static void saveVector(Vector3 v, string id)
    {
        CrossPrefs.SetFloat(id + "_x", v.x);
        CrossPrefs.SetFloat(id + "_y", v.y);
        CrossPrefs.SetFloat(id + "_z", v.z);

    }
    //==========================================================================
    //
    //  GET ANGULAR VELOCITY ROTATION
    //
    //==========================================================================
    public Vector3 getAngularVelocityRotation(SpinType spin)
    {
        // Current rotation from the C array, which loadState must have allocated.
        return angularVelocityRotationC[(int)spin];
    }
    //==========================================================================
    //
    //  PREPARE BALL INDICATION
    //
    //==========================================================================
    public void prepareBallIndication()
    {

        // Shows the current spin type's drilling, spin axis and centre-of-mass rotation on the
        // main model and, if present, on its mirror.
        prepareBallIndication(getDrillingRotation(spinType), getAngularVelocityRotation(spinType), getCenterMassRotation(spinType));
        
    }
    public void prepareBallIndication(Vector3 drillingRotation, Vector3 angularRotation,Vector3 centerMassRotation)
    {
        prepareIndication(ballRenderer, drillingRotation, angularRotation, centerMassRotation);
        // Unity's bool conversion treats an unassigned or destroyed object as false, so the mirror
        // is optional.
        if (mirrorRenderer)
        {
            prepareIndication(mirrorRenderer, drillingRotation, angularRotation,centerMassRotation);
        }
    }
    //==========================================================================
    //
    //  PREPARE BALL INDICATION RETURNER
    //
    //==========================================================================
    public void prepareBallIndicationReturner()
    {

        prepareIndication(onReturnerRenderer, getDrillingRotation(spinType), getAngularVelocityRotation(spinType),getCenterMassRotation(spinType));
    }


    //==========================================================================
    //
    //  PREPARE BALL INDICATION PUBLIC - for shop - itm description 
    //
    //==========================================================================
    public static void prepareIndication(GameObject model,Vector3 drillingRotation, Vector3 angularRotation,Vector3 centerMassRotation)
    {
        // Children are found by name. Rotations are set only when both thumb-hole children exist,
        // and in that case ball_holes, cut_holes, ball_pin1 and ball_pin2 must exist too.
        Transform pin = model.transform.Find("ball_holes");

        Transform cut = model.transform.Find("cut_holes");

        Transform thumbs = model.transform.Find("ball_holes_thumbs");

        Transform thumbs_one = model.transform.Find("ball_holes_thumbs_one");

        // With the left-hand setting on, all three Euler angles of the drilling are negated before
        // use.
        if (GameParams.GetSetting(SettingType.G_LEFT_HAND) != 0)
        {
            drillingRotation = -drillingRotation;
        }

        if (thumbs != null && thumbs_one != null)
        {
            pin.transform.localRotation = Quaternion.Euler(drillingRotation);
            cut.transform.localRotation = Quaternion.Euler(drillingRotation);
            thumbs.transform.localRotation = Quaternion.Euler(drillingRotation);
            thumbs_one.transform.localRotation = Quaternion.Euler(drillingRotation);

            Transform p1 = model.transform.Find("ball_pin1");
            Transform p2 = model.transform.Find("ball_pin2");

            // ball_pin1 stays at the model's own orientation, while ball_pin2 shows the
            // centre-of-mass rotation.
            p1.transform.localRotation = Quaternion.identity;
            p2.transform.localRotation = Quaternion.Euler(centerMassRotation);
        }

    }

    
    public Vector3 setBallTextureRotationGUI(Transform texture, SpinType stype)
    {
        Vector3 rot = Vector3.zero;

        rot = getAngularVelocityRotation(stype);

        // Starts from identity so the result does not depend on earlier calls.
        texture.localRotation = Quaternion.identity;
        texture.Rotate(new Vector3(0, 90, 180));
        float help = 0;
        // Swaps axes of the angular rotation, so the new y is the old z and the new z is minus the
        // old y. For example, (10, 20, 30) becomes (10, 30, -20), the texture is turned by (-10,
        // -30, 20), and (10, 30, -20) is returned.
        help = rot.z;
        rot.z = -rot.y;
        rot.y = help;

        texture.Rotate(-rot);
        return rot;
    }


}
