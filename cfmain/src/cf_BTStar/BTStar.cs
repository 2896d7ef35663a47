/*
 * Keeps on-screen Bluetooth device buttons in step with a shared list of found remote devices and
 * animates them around a circle. analyzeDeviceInfo compares that list against the stars in
 * AerialStar.bt's three arrays by stCOMM1, creating a star for each new device and starting
 * removal for each vanished one. A star's status moves it between arrays: created stars (0, then
 * 1) fly inward in create_array, settle at 2 in star_array, rotate to even spacing at 4, and fly
 * outward at 5 in remove_array until 6 marks them off the control. updateMovingStar is the
 * per-tick step that returns the stars whose positions changed. Angles are in quarter degrees,
 * from 0 to 1439.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using cfBluetooth;
using cf_AerialStar;

namespace cf_BTStar
{
    class BTStar
    {
        // make when Start and use whenever
        public static CFWRP_BT_LocalDeviceInfo pLocalDeviceInfo = new CFWRP_BT_LocalDeviceInfo();

        /// <summary>
        /// Remote devices found so far, as CFWRP_BT_RemoteDeviceList items and static, so shared by
        /// every BTStar; analyzeDeviceInfo locks this list while comparing, which keeps out only
        /// writers that lock the same object.
        /// </summary>
        public static ArrayList pRemoteDeviceItem_array = new ArrayList();
        // re-analyse found devices

        public void analyzeDeviceInfo()
        {
            // The snapshot of all three arrays is taken before any create or remove, so a star is
            // found whatever its state and stars created below are not checked for removal in this
            // pass.
            ArrayList tmpStar_array = new ArrayList();
            // The shared local device info is handed to the control on every pass.
            AerialStar.ctrl.bt.deviceInfo = pLocalDeviceInfo;
            tmpStar_array.AddRange(AerialStar.bt.star_array);
            tmpStar_array.AddRange(AerialStar.bt.create_array);
            tmpStar_array.AddRange(AerialStar.bt.remove_array);

            lock (pRemoteDeviceItem_array)
            {
                // found new device --> create star
                for (int i = 0; i < pRemoteDeviceItem_array.Count; i++)
                {
                    CFWRP_BT_RemoteDeviceList info = (CFWRP_BT_RemoteDeviceList)pRemoteDeviceItem_array[i];
                    int j;
                    for (j = 0; j < tmpStar_array.Count; j++)
                    {
                        BT_INFO star_info = (BT_INFO)tmpStar_array[j];
                        // Devices are matched by stCOMM1 text; when no star matches, j ends equal
                        // to the snapshot count, which triggers creation.
                        if (info.stCOMM1.CompareTo(star_info.info.stCOMM1) == 0)
                        {
                            // device is already existed
                            break;
                        }
                    }

                    if (j >= tmpStar_array.Count)
                    {
                        // create new circle
                        createAerialStar(info);
                    }
                }
                // finish adding all circle
                sortCreStar();

                // delete removing circle
                for (int i = 0; i < tmpStar_array.Count; i++)
                {
                    BT_INFO star_info = (BT_INFO)tmpStar_array[i];
                    int j;
                    for (j = 0; j < pRemoteDeviceItem_array.Count; j++)
                    {
                        CFWRP_BT_RemoteDeviceList info = (CFWRP_BT_RemoteDeviceList)pRemoteDeviceItem_array[j];
                        if (info.stCOMM1.CompareTo(star_info.info.stCOMM1) == 0)
                        {
                            // device is existed
                            break;
                        }
                    }

                    // A star whose stCOMM1 appears in no remote entry starts leaving, and
                    // removeAerialStar decides by status what that means.
                    if (j >= pRemoteDeviceItem_array.Count)
                    {
                        removeAerialStar(star_info);
                    }
                }
                tmpStar_array.Clear();
                tmpStar_array = null;
            }
        }

        // make AerialStar button and judge which array put the button
        private BT_INFO createAerialStar(CFWRP_BT_RemoteDeviceList info)
        {
            // Builds the main button with the icon name from CnvDevIcon and a sub button showing
            // the name and both COMM lines, then queues a status-0 star in create_array.
            Button btn = new Button();
            btn.Style = AerialStar.ctrl.bt.objStyle;
            btn.Content = CnvDevIcon(info.dwICON);
            Button btn_sub = new Button();
            btn_sub.Style = AerialStar.ctrl.bt.subStyle;
            btn_sub.Content = info.stFNAME + "\n" + info.stCOMM1 + "\n" + info.stCOMM2;
            // make BT_INFO
            BT_INFO star;
            star = new BT_INFO();
            star.status = 0;    // init
            star.obj = btn;
            star.obj_sub = btn_sub;
            // The start radius is half the control width: with width 400 the star begins 200 from
            // the center and falls to 184, 168, then 152, so it is released on the third tick.
            star.angle = calcNearSource();
            star.move_radius = AerialStar.ctrl.width / 2;
            star.pos = calcMovingPos(star.move_radius, star.angle);

            star.info.stCOMM1 = new string('\0', info.dwCOMM1 + 1);

            // Only stCOMM1 is copied into the star's info, and it is the key that
            // analyzeDeviceInfo matches on.
            star.info.stCOMM1 = info.stCOMM1;
            // add circle in created_star_array
            AerialStar.bt.create_array.Add(star);

            return star;
        }

        // remove AerialStar button from existed array.
        private void removeAerialStar(BT_INFO star)
        {
            // Stars still flying in (0, 1) or settled or rotating (2, 4) leave their array and
            // restart with status 5 in remove_array; removing from star_array is followed by
            // respacing so the remaining stars close the gap.
            switch (star.status)
            {
                case 0:
                case 1:
                    removeCreateArray(star);
                    break;
                case 2:
                case 4:
                    removeStarArray(star);
                    sortStarArray();
                    break;
                case 6:
                    // Status 6 is already off the control, so the star is dropped for good and its
                    // data freed instead of being queued again.
                    removeRemoveArray(star);
                    return;
                // A status-5 star is already leaving, so it is left as it is, and so are 3 and
                // unknown values.
                case 3:
                case 5:
                default:
                    return;
            }
            // set new status and add to remove_array
            star.status = 5;
            // 154 is the radius at which updateMovingStar releases created stars into star_array,
            // so removal starts from that ring and moves outward.
            star.move_radius = 154;
            AerialStar.bt.remove_array.Add(star);
        }


        // return ArrayList(bt.star_array + bt.create_array + bt.remove_array)
        public ArrayList getAllStarArray()
        {
            // A new list holding the same star objects in star, create, remove order; changing the
            // list leaves the arrays alone, but changing a star changes it in place.
            ArrayList tmpAll_array = new ArrayList();
            tmpAll_array.AddRange(AerialStar.bt.star_array);
            tmpAll_array.AddRange(AerialStar.bt.create_array);
            tmpAll_array.AddRange(AerialStar.bt.remove_array);
            return tmpAll_array;
        }

        // remove all star array (use finalize)
        public void removeAllStarArray()
        {
            // Empties all three arrays, after which updateMovingStar returns an empty list at
            // once.
            AerialStar.bt.star_array.Clear();
            AerialStar.bt.create_array.Clear();
            AerialStar.bt.remove_array.Clear();
        }


        // move ALL Star and return update ArrayList
        public ArrayList updateMovingStar()
        {
            ArrayList tmpUpdate_array = new ArrayList();
            ArrayList releaseIndex_array = new ArrayList();

            // With all arrays empty an empty list is returned early, so callers never receive
            // null.
            if (AerialStar.bt.create_array.Count == 0 
                && AerialStar.bt.remove_array.Count == 0 && AerialStar.bt.star_array.Count == 0)
            {
                return tmpUpdate_array;
            }

            releaseIndex_array.Clear();
            // check create array
            for (int i = 0; i < AerialStar.bt.create_array.Count; i++)
            {
                BT_INFO star = (BT_INFO)AerialStar.bt.create_array[i];
                // decrease move_radius
                star.move_radius -= 16;
                if (154 < star.move_radius)
                {
                    // moving new star
                    star.angle %= 1440;
                    star.pos = calcMovingPos(star.move_radius, star.angle);
                    tmpUpdate_array.Add(star);
                }
                else
                {
                    // moving to center page
                    releaseIndex_array.Add(star);
                }
                AerialStar.bt.create_array[i] = star;
            }
            // release star in releaseIndex_array
            for (int i = 0; i < releaseIndex_array.Count; i++)
            {
                BT_INFO star = (BT_INFO)releaseIndex_array[i];
                // Released stars leave create_array, become settled and take the pos_array ring-2
                // point for their angle; star_array is re-sorted after each one so the spacing
                // covers the new count.
                removeCreateArray(star);
                star.status = 2;
                // position(to locates for the position of the object) is different from pos(to locates for the position of the grid)
                star.pos.X = AerialStar.pos_array[2, star.angle].X - 16;
                star.pos.Y = AerialStar.pos_array[2, star.angle].Y - 16;
                AerialStar.bt.star_array.Add(star);
                sortStarArray();
            }

            // check remove array
            for (int i = 0; i < AerialStar.bt.remove_array.Count; i++)
            {
                BT_INFO star = (BT_INFO)AerialStar.bt.remove_array[i];
                // Leaving stars grow by 16 per tick, and once the new position falls outside the
                // control's width or height they get status 6. They stay in remove_array, and in
                // the update list, until removeAerialStar or removeRemoveArray drops them.
                star.angle %= 1440;
                star.move_radius += 16;
                star.pos = calcMovingPos(star.move_radius, star.angle);
                if (star.pos.X < 0 || AerialStar.ctrl.width <= star.pos.X
                    || star.pos.Y < 0 || AerialStar.ctrl.height <= star.pos.Y)
                {
                    star.status = 6;
                }
                AerialStar.bt.remove_array[i] = star;
                tmpUpdate_array.Add(star);
            }

            // others
            tmpUpdate_array.AddRange(updateNormalStar());
            return tmpUpdate_array;
        }

        // inner function

        // update NormalStar and return ArrayList for update
        public ArrayList updateNormalStar()
        {
            ArrayList tmpUpdate_array = new ArrayList();

            // Status 0 becomes 1 here, so status 0 lasts only until the first call after creation.
            for (int i = 0; i < AerialStar.bt.create_array.Count; i++)
            {
                // check added new star
                if (((BT_INFO)AerialStar.bt.create_array[i]).status == 0)
                {
                    ((BT_INFO)AerialStar.bt.create_array[i]).status = 1;  // add new star
                }
            }

            for (int i = 0; i < AerialStar.bt.star_array.Count; i++)
            {
                BT_INFO star = (BT_INFO)AerialStar.bt.star_array[i];
                // Rotation waits for count to reach 0; sortStarArray sets count to 4, so a star
                // idles through four calls before it moves.
                if (star.status == 4 && star.count == 0)
                {
                    // select rotation direction
                    if (star.move_angle > 0)
                    {
                        // Steps of 4 toward the target: move_angle 10 goes +4, +4, then the
                        // remaining +2 with status back to 2, and only the stepping ticks are
                        // added to the returned list.
                        if (star.move_angle > 4)
                        {
                            star.angle += 4;
                            star.move_angle -= 4;
                            tmpUpdate_array.Add(star);
                        }
                        else
                        {
                            // The final step covers what is left of move_angle, so the star rests on
                            // its slot.
                            star.angle += star.move_angle;
                            star.status = 2;
                        }
                    }
                    else
                    {
                        if (((star.move_angle) * -1) > 4)
                        {
                            star.angle -= 4;
                            star.move_angle += 4;
                            tmpUpdate_array.Add(star);
                        }
                        else
                        {
                            star.angle += star.move_angle;
                            star.status = 2;
                        }
                        // Decreasing steps can pass below 0; one add of 1440 is enough because
                        // each step is at most 4 below an angle that was already in range.
                        if (star.angle < 0)
                        {
                            star.angle = 1440 + star.angle;
                        }
                    }
                    // The modulo brings an angle that stepped past 1439 back below 1440 before it
                    // indexes pos_array.
                    star.angle %= 1440;
                    star.pos.X = AerialStar.pos_array[2, star.angle].X - 16;
                    star.pos.Y = AerialStar.pos_array[2, star.angle].Y - 16;
                    AerialStar.bt.star_array[i] = star;
                }
                else if (star.status == 4 && star.count > 0)
                {
                    star.count--;
                }
            }

            return tmpUpdate_array;
        }

        // reorder create_array to evenly spaced angles
        private void sortCreStar()
        {
            // Spreads create_array evenly: the last star keeps its angle and each earlier one sits
            // 1440/count before the next, wrapped into range. With three stars and the last at
            // 100, the spacing is 480 and the others get 1060 and 580.
            int last = AerialStar.bt.create_array.Count;
            if (last < 2) return;

            // order
            BT_INFO tmp = new BT_INFO();

            int angle = 1440 / last;
            int beforeAngle = ((BT_INFO)AerialStar.bt.create_array[last - 1]).angle;
            for (int i = (last - 2); i >= 0; i--)
            {
                tmp = (BT_INFO)AerialStar.bt.create_array[i];
                tmp.angle = beforeAngle - angle;
                while (tmp.angle < 0)
                {
                    tmp.angle = 1440 + tmp.angle;
                }
                beforeAngle -= angle;
                AerialStar.bt.create_array[i] = tmp;
            }
        }

        // reorder star_array to evenly spaced angles
        private void sortStarArray()
        {
            int last = AerialStar.bt.star_array.Count;
            if (last < 2) return;

            // order
            BT_INFO tmp = new BT_INFO();
            // Exchange sort by ascending angle, so the respacing below walks the stars in circle
            // order.
            for (int i = 0; i < (AerialStar.bt.star_array.Count - 1); i++)
            {
                for (int j = i + 1; j < AerialStar.bt.star_array.Count; j++)
                {
                    if (((BT_INFO)AerialStar.bt.star_array[i]).angle > ((BT_INFO)AerialStar.bt.star_array[j]).angle)
                    {
                        tmp = (BT_INFO)AerialStar.bt.star_array[i];
                        AerialStar.bt.star_array[i] = AerialStar.bt.star_array[j];
                        AerialStar.bt.star_array[j] = tmp;
                    }
                }
            }

            // make each angle
            int angle = 1440 / last;
            // Targets run back from the highest-angle star in steps of 1440/count, and move_angle
            // is target minus current angle; % keeps the sign, so negative values turn the angle
            // downward in updateNormalStar. With angles 100 and 900 the spacing is 720, so the
            // first star's target is 180 and it rotates +80.
            int beforeAngle = ((BT_INFO)AerialStar.bt.star_array[last - 1]).angle;
            for (int i = (last - 2); i >= 0; i--)
            {
                tmp = ((BT_INFO)AerialStar.bt.star_array[i]);
                tmp.move_angle = beforeAngle - angle - tmp.angle;
                tmp.move_angle %= 1440;
                // Stars already on target keep their status; the rest get status 4 with a
                // four-tick delay.
                if (tmp.move_angle != 0)
                {
                    tmp.status = 4;
                    tmp.count = 4;
                }
                beforeAngle -= angle;
                AerialStar.bt.star_array[i] = tmp;
            }
        }

        // calc angle as to close up new star
        private int calcNearSource()
        {
            // New stars start just before the first settled star: (360 - 360/(count+1)) degrees,
            // times 4, plus star_array[0]'s angle. With two settled stars, none being created, and
            // the first at 100: 360 - 120 = 240, times 4 is 960, plus 100 gives 1060; with nothing
            // on screen it returns 0.
            int sCount = (AerialStar.bt.star_array.Count) + (AerialStar.bt.create_array.Count);
            int angle = (360 - 360 / (sCount + 1));

            angle = angle * 4;
            if (AerialStar.bt.star_array.Count > 0)
            {
                angle += (((BT_INFO)AerialStar.bt.star_array[0]).angle);
            }
            angle %= 1440;
            for (; angle < 0; )
            {
                angle += 1440;
            }
            return angle;
        }

        // update x,y position
        private Point calcMovingPos(double radius, int angle)
        {
            Point pos = new Point();
            // Angle 0 is straight above the center, and because screen Y grows downward, larger
            // angles turn clockwise; 16 is subtracted on both axes, as it is where pos_array
            // points are used.
            pos.X = (Math.Sin(AerialStar.rad_array[angle]) * radius) + AerialStar.ctrl.center.X - 16;
            pos.Y = AerialStar.ctrl.center.Y - (Math.Cos(AerialStar.rad_array[angle]) * radius) - 16;
            return pos;
        }
        // x^2 + y^2 = r^2
        private double calcLength(Point from, Point to)
        {
            // Euclidean distance between the two points.
            double y = Math.Pow(Math.Abs(from.Y - to.Y), 2);
            double x = Math.Pow(Math.Abs(from.X - to.X), 2);
            double r = Math.Sqrt(y + x);
            return r;
        }

        // return mouseOverObj
        public Button searchMouseOverObj()
        {
            Button mouseOverObj = new Button();
            mouseOverObj = null;

            // Only settled stars in star_array are checked; the first button reporting IsMouseOver
            // is returned, or null if there is none.
            for (int i = 0; i < AerialStar.bt.star_array.Count; i++)
            {
                if (((BT_INFO)AerialStar.bt.star_array[i]).obj.IsMouseOver)
                {
                    mouseOverObj = ((BT_INFO)AerialStar.bt.star_array[i]).obj;
                    break;
                }
            }

            return mouseOverObj;
        }

        // convert icon value to string
        private string CnvDevIcon(int iconID)
        {
            string iconName;
            // Codes 5 and 6 both map to HID and unlisted codes map to Other; the name becomes the
            // main button's content.
            switch (iconID)
            {
                case 0:     //icon_mouse
                    iconName = "Mouse";
                    break;
                case 15:    //icon_phone
                    iconName = "MobilePhone";
                    break;
                case 18:    //icon_pc
                    iconName = "PC";
                    break;
                case 1:     //icon_notepc
                    iconName = "NotePC";
                    break;
                case 2:     //icon_pda
                    iconName = "PDA";
                    break;
                case 3:     //icon_printer
                    iconName = "Printer";
                    break;
                case 14:    //icon_ata
                    iconName = "Phone";
                    break;
                case 7:     //icon_camera
                    iconName = "Camera";
                    break;
                case 17:    //icon_bip
                    iconName = "BIP";
                    break;
                case 19:    //icon_video
                    iconName = "VideoCamera";
                    break;
                case 4:     //icon_projector
                    iconName = "Projector";
                    break;
                case 13:    //icon_scanner
                    iconName = "Scanner";
                    break;
                case 10:    //icon_audio
                    iconName = "Audio";
                    break;
                case 8:     //icon_headphone
                    iconName = "Headphone";
                    break;
                case 12:    //icon_hdd
                    iconName = "HDD";
                    break;
                case 16:    //icon_av
                    iconName = "AV";
                    break;
                case 6:     //icon_joystic
                case 5:     //icon_joypad
                    iconName = "HID";
                    break;
                case 9:    //icon_headset
                    iconName = "Headset";
                    break;
                case 11:    //icon_keyboard
                    iconName = "Keyboard";
                    break;
                default:
                    iconName = "Other";
                    break;
            }
            return iconName;
        }

        // remove from create_array (select by btn)
        private void removeCreateArray(BT_INFO star)
        {
            // Stars are matched by button reference, and only the first match is removed.
            for (int i = 0; i < AerialStar.bt.create_array.Count; i++)
            {
                if (((BT_INFO)AerialStar.bt.create_array[i]).obj == star.obj)
                {
                    AerialStar.bt.create_array.RemoveAt(i);
                    break;
                }
            }
        }
        // remove from star_array (select by btn)
        private void removeStarArray(BT_INFO star)
        {
            for (int i = 0; i < AerialStar.bt.star_array.Count; i++)
            {
                if (((BT_INFO)AerialStar.bt.star_array[i]).obj == star.obj)
                {
                    AerialStar.bt.star_array.RemoveAt(i);
                    break;
                }
            }
        }
        // remove from remove_array (select by btn)
        public void removeRemoveArray(BT_INFO star)
        {
            for (int i = 0; i < AerialStar.bt.remove_array.Count; i++)
            {
                // Free runs on the passed star only when a match was removed, so a star missing
                // from remove_array is not freed.
                if (((BT_INFO)AerialStar.bt.remove_array[i]).obj == star.obj)
                {
                    AerialStar.bt.remove_array.RemoveAt(i);
                    star.Free();    // free alloc data in CFWRP_BT_RemoteDevice struct
                    break;
                }
            }
        }
    }
}
