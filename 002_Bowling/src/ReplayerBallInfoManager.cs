/*
 * Fills the replayer's ball information panel each time it is enabled, from the ReplayManager held
 * in the static replay field. It looks up the shop ball by the replay's ball number, game mode and
 * sub mode. It then shows the regular (seltenor) or proactive/reactive (proball) block with
 * texture, finger colors and spin style. Last it fills a five-row attribute block when the
 * replay's polishing differs from the ball's own, otherwise a four-row block, with weight, finish,
 * RG values and lane oil.
 */
using System;
using Bowling.GUI;
using Models;
using UnityEngine;
using UnityEngine.UI;
using Common;

public class ReplayerBallinfoManager : MonoBehaviour
{
    [Serializable]
    public class BallInformation
    {
        public PathClass pathClass;
        public LoadDLCContentTexture dlcTextureRegular;
        public LoadDLCContentTexture dlcTextureOther;
        
        public LoadDLCContentAsset dlcLoadAsset;
        
        public Text Name, Style;
        public enum Attributs { Four, Five }
        public Attributs BallType;
        public FourAtribut FourAtr;
        public FiveAtribut FiveAtr;
        
        public GameObject laneBlock, seltenor, proball;

        public RawImage BallOil;
    }

    [Serializable]
    public class FourAtribut
    {
        public GameObject Main;
        public Text Weight, SurfFinish, RgDiff, LaneCondition;
    }
    [Serializable]
    public class FiveAtribut
    {
        public GameObject Main;
        public Text  Weight, SurfModif, SurfFinish, RgDiff, LaneCondition;
    }

    /// <summary>
    /// OnEnable reads this static, so it must be assigned before the panel is enabled.
    /// </summary>
    public static ReplayManager replay;
    public BallInformation BallInfo;

    public void OnEnable()
    {
        manageBallInfo(replay);
    }

    public void manageBallInfo(ReplayManager replay)
    {
        int id = replay.getBallNumber();

        // A ball number of -1 falls back to item id 0.
        if (id == -1)
            id = 0;

        // Direct cast, so the item found must be an mdl_Shop_Item_Ball or the cast throws.
        mdl_Shop_Item_Ball bd = (mdl_Shop_Item_Ball)ClientItemManager.getShopItemById(id,
            replay.getGameMode(), replay.getGameSubMode());
        // The texture flag is passed to the DLC texture loaders as 1 or 0.
        int dlcDep = bd.texc ? 1 : 0;
        BallInfo.Name.text = SpriteTextHelper.GetTextFromXMLByKey(bd.itm_name);

        // Ball types other than the three listed leave the style text and blocks as they were.
        switch (bd.ballType) {
            case BallTypes.REGULAR:
                BallInfo.Style.text = SpriteTextHelper.GetTextFromXMLByKey("Replayer_Seltenor");
                BallInfo.laneBlock.SetActive(false);
                BallInfo.seltenor.SetActive(true);
                BallInfo.proball.SetActive(false);

                BallInfo.dlcTextureRegular.loadTextureForItem(bd, DLC_SUB_TYPE.DLCST_NONE, dlcDep);

                BallDescription.colorFingers(BallInfo.seltenor, bd);
                break;
            case BallTypes.PROACTIVE:
            case BallTypes.REACTIVE:
                // Style line is the localized spin name followed by that style's maximum RPM, for
                // example "(max 400 ...)" when rpmMax is 400, with the unit text from
                // localization.
                BallInfo.Style.text = SpriteTextHelper.GetTextFromXMLByKey(replay.ballSpinType.ToString())
                 + " (max " + InventaryData._instance.styleDescription[(int)replay.ballSpinType].rpmMax + " "
                  + SpriteTextHelper.GetTextFromXMLByKey("Replayer_RpM") + ")";
                BallInfo.laneBlock.SetActive(false);
                BallInfo.seltenor.SetActive(false);
                BallInfo.proball.SetActive(true);

                BallInfo.dlcTextureOther.loadTextureForItem(bd, DLC_SUB_TYPE.DLCST_NONE, dlcDep);
                BallInfo.dlcLoadAsset.loadTextureForItem(bd, DLC_SUB_TYPE.DLCST_NONE);


                BallDescription.colorFingers(BallInfo.proball, bd);
                BallDescription.prepareIndication(BallInfo.proball, replay.drillingsRotation, replay.angularVelocityRotation, replay.centerMassRotation);
                SetTrajectoryIcon(bd, replay);
                break;
        }

        // A polishing different from the ball's own means the surface was modified, so the
        // five-row block adds a modified-finish line.
        if (replay.polishingID != (int)bd.polishing)
        {
            BallInfo.FiveAtr.Main.SetActive(true);
            BallInfo.FourAtr.Main.SetActive(false);
            // -1 marks a ball with no oil pattern: lane condition shows "-" and the oil image is
            // hidden. Otherwise the id indexes both GameParams.oilMaps and the generated oil
            // textures.
            if (bd.oilIdForThisBall != -1)
            {
                BallInfo.FiveAtr.LaneCondition.text = GameParams.oilMaps[bd.oilIdForThisBall].name;
                BallInfo.BallOil.gameObject.SetActive(true);
                var v = OilMapGenerator.getOilMaps();
                var tex = v[bd.oilIdForThisBall];
                BallInfo.BallOil.texture = tex;
            } else {
                BallInfo.FiveAtr.LaneCondition.text = "-";
                BallInfo.BallOil.gameObject.SetActive(false);
            }
            // Weight comes from bd.number, shown without decimals.
            BallInfo.FiveAtr.Weight.text = bd.number.ToString("0") + " " + SpriteTextHelper.GetTextFromXMLByKey("Replayer_Pounds");
            BallInfo.FiveAtr.SurfFinish.text = SpriteTextHelper.GetTextFromXMLByKey(bd.polishing.ToString());
            // Shows the RG average and differential: RGmax 2.54 and RGmin 2.46 give "2.50/0.08".
            BallInfo.FiveAtr.RgDiff.text = ((bd.RGmax + bd.RGmin) / 2.0f).ToString("0.00") + "/" + (bd.RGmax - bd.RGmin).ToString("0.00");
            BallInfo.FiveAtr.SurfModif.text = SpriteTextHelper.GetTextFromXMLByKey(((Polishing)replay.polishingID).ToString());
        } else {
            BallInfo.FiveAtr.Main.SetActive(false);
            BallInfo.FourAtr.Main.SetActive(true);
            if (bd.oilIdForThisBall != -1)
            {
                BallInfo.FourAtr.LaneCondition.text = GameParams.oilMaps[bd.oilIdForThisBall].name;
                BallInfo.BallOil.gameObject.SetActive(true);
                var v = OilMapGenerator.getOilMaps();
                var tex = v[bd.oilIdForThisBall];
                BallInfo.BallOil.texture = tex;
            } else {
                BallInfo.FourAtr.LaneCondition.text = "-";
                BallInfo.BallOil.gameObject.SetActive(false);
            }
            BallInfo.FourAtr.Weight.text = bd.number.ToString("0") + " " + SpriteTextHelper.GetTextFromXMLByKey("Replayer_Pounds");
            BallInfo.FourAtr.SurfFinish.text = SpriteTextHelper.GetTextFromXMLByKey(bd.polishing.ToString());
            BallInfo.FourAtr.RgDiff.text = ((bd.RGmax + bd.RGmin) / 2.0f).ToString("0.00") + "/" + (bd.RGmax - bd.RGmin).ToString("0.00");


        }
    }

    void SetTrajectoryIcon(mdl_Shop_Item_Ball bd, ReplayManager replay) { }
}
