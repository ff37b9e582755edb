/*
 * Controls one chest entry in the chest list. From Start, a coroutine polls the chest every 0.2 s
 * by chest_type. Type 3 swaps its sprite when its time runs out, and types 4, 5 and 7 ask
 * MainWindow_UI to remove the entry by OnceID. A type 7 chest is exempt when SelectMissile marks
 * it free. OpenBox shows the detail panel that matches chest_type and hands it the chest data. It
 * then turns on the shared Box_Mask and sets the mask's BoxPlane, which is the panel that
 * BoxMaskControl.Close later acts on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class BoxList : MonoBehaviour
{
    public ChestData _chestData;
    public GameObject Clone_Obj;
    /// <summary>
    /// Seconds left on the chest, refreshed on every Countdown tick for types 3, 4, 5 and non-free
    /// 7.
    /// </summary>
    public float remainingTime;
    public UIScene _uiscene;
    /// <summary>
    /// Set by SelectMissile; when it is true, a type 7 chest is not removed on expiry.
    /// </summary>
    private bool is_Free;
    public void Start()
    {
        StartCoroutine(Countdown());
    }
    /// <summary>
    /// Finds the missile that reward_id names. is_Free is true only if no unlocked controller
    /// exists for that key yet and the missile's data at that level has a Diamonds cost of 0. In
    /// every other case it is false.
    /// </summary>
    public void SelectMissile()
    {
        DataStruct.DFDataStruct df = ReadDFData._instance.GetData(_chestData.reward_id);
        UnlockDF_28Controller dfController = UnlockDFManager._instance.GetDFData(df.Key);
        DataStruct.DFDataStruct dfDataStruct = new DataStruct.DFDataStruct();
        if (dfController == null)
        {
            dfDataStruct = ReadDFData._instance.GetData(df.Key, df.Level);
            if (dfDataStruct.Diamonds == 0)
            {
                is_Free = true;
            }
            else
            {
                is_Free = false;
            }
        }
        else
        {
            is_Free = false;
        }
    }

    //计时开始方法
    IEnumerator Countdown()
    {
        // Runs for the object's lifetime. Each 0.2 s tick re-reads the remaining time, because the
        // chest data computes it anew each time.
        while (true)
        {
            switch (_chestData.chest_type)
            {
                case 3:
                    remainingTime = UIManagerData.ToSeconds(_chestData.RemainingTime());
                    if (remainingTime <= 0)
                    {
                        GetComponent<Image>().sprite = Resources.Load<Sprite>("TreasureBox_UI/" + 101);
                        //ID类型101免费宝箱
                    }
                    break;
                case 4:
                    remainingTime = UIManagerData.ToSeconds(_chestData.RemainingTime());
                    if (remainingTime <= 0)
                    {
                        MainWindow_UI._MainWindow_UI.RemoveBoxObj(_chestData.OnceID, true);
                    }
                    break;
                case 5:
                    remainingTime = UIManagerData.ToSeconds(_chestData.RemainingTime());
                    if (remainingTime <= 0)
                    {
                        MainWindow_UI._MainWindow_UI.RemoveBoxObj(_chestData.OnceID, true);
                    }
                    break;
                case 7:
                    // Re-evaluated every tick, so a missile unlocked in the meantime makes this
                    // chest timed again.
                    SelectMissile();
                    if (!is_Free)
                    {
                        remainingTime = UIManagerData.ToSeconds(_chestData.RemainingTime());
                        if (remainingTime <= 0)
                        {
                            MainWindow_UI._MainWindow_UI.RemoveBoxObj(_chestData.OnceID, true);
                        }
                    }
                    break;
            }
            yield return new WaitForSeconds(0.2f);
        }
    }

    public void OpenBox()
    {
        EffectSoundManager._EffectSoundManager.PlayMusic(EffectSoundType.EFFECTBUTTONTWO, 2, false);
        MainWindow_UI._MainWindow_UI.Canvas_An.Play("OpenWindow", 1, 0);
        // Every branch shows this mask and points it at the opened panel, so Close can find the
        // chest data through BoxPlane.
        GameObject mask = MainWindow_UI._MainWindow_UI.Box_Mask;
        switch (_chestData.chest_type)
        {
            case 1:
                _uiscene.CoinPlane.GetComponent<BoxPlaneList>()._chestData = _chestData;
                _uiscene.CoinPlane.SetActive(true);
                mask.SetActive(true);
                mask.GetComponent<BoxMaskControl>().BoxPlane = _uiscene.CoinPlane;
                break;
            case 2:
                _uiscene.DiamondPlane.GetComponent<BoxPlaneList>()._chestData = _chestData;
                _uiscene.DiamondPlane.SetActive(true);
                mask.SetActive(true);
                mask.GetComponent<BoxMaskControl>().BoxPlane = _uiscene.DiamondPlane;
                break;
            case 3:
                _uiscene.DaodanCar.GetComponent<BoxPlaneList>()._chestData = _chestData;
                _uiscene.DaodanCar.SetActive(true);
                mask.SetActive(true);
                mask.GetComponent<BoxMaskControl>().BoxPlane = _uiscene.DaodanCar;
                break;
            case 4:
                _uiscene.DobulePlane_H.GetComponent<BoxPlaneList>()._chestData = _chestData;
                _uiscene.DobulePlane_H.SetActive(true);
                mask.SetActive(true);
                mask.GetComponent<BoxMaskControl>().BoxPlane = _uiscene.DobulePlane_H;
                break;
            case 5:
                _uiscene.TriplePlane_H.GetComponent<BoxPlaneList>()._chestData = _chestData;
                _uiscene.TriplePlane_H.SetActive(true);
                mask.SetActive(true);
                mask.GetComponent<BoxMaskControl>().BoxPlane = _uiscene.TriplePlane_H;
                break;
            case 6:
                // For type 6, reward_type 1 opens StarPicturePlane, and any other value opens
                // PicturePlane.
                if (_chestData.reward_type == 1)   //判断宝箱中的图集是否为战星图集
                {
                    _uiscene.StarPicturePlane.GetComponent<BoxPlaneList>()._chestData = _chestData;
                    _uiscene.StarPicturePlane.SetActive(true);
                    mask.SetActive(true);
                    mask.GetComponent<BoxMaskControl>().BoxPlane = _uiscene.StarPicturePlane;
                }
                else   //不是战星图集
                {
                    _uiscene.PicturePlane.GetComponent<BoxPlaneList>()._chestData = _chestData;
                    _uiscene.PicturePlane.SetActive(true);
                    mask.SetActive(true);
                    mask.GetComponent<BoxMaskControl>().BoxPlane = _uiscene.PicturePlane;
                }
                break;
            case 7:
                // Opening a type 7 chest also starts guide step 7 before the panel appears.
                Guide._instence.StartGuide(7);
                _uiscene.DongFengDaodan.GetComponent<BoxPlaneList>()._chestData = _chestData;
                _uiscene.DongFengDaodan.SetActive(true);
                mask.SetActive(true);
                mask.GetComponent<BoxMaskControl>().BoxPlane = _uiscene.DongFengDaodan;
                break;
        }
    }
}
