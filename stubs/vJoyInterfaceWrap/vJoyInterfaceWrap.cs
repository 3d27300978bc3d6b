// vJoyドライバとそのラッパー(vJoyInterfaceWrap.dll)のスタンドイン(stand-in)
// vJoyドライバの無いマシンでMouseJoyをビルドするためのもの。本物のvJoyではない
// MainWindow.xaml.csが呼ぶものだけを持つ：Device #1だけが存在し、全部の軸を持つ
// vJoyが入ったWindowsでは、このプロジェクトへの参照をSDKのvJoyInterfaceWrap.dllに差し替える
using System;
using System.Collections.Generic;

namespace vJoyInterfaceWrap
{
    //OwnedByUs=0, Free=01, BusyByOther=2,Missing=3, Unknown=4
    public enum VjdStat
    {
        VJD_STAT_OWN = 0,
        VJD_STAT_FREE = 1,
        VJD_STAT_BUSY = 2,
        VJD_STAT_MISS = 3,
        VJD_STAT_UNKN = 4
    }

    //AXIS_ID{X=0x30, Y=0x31, Z=0x32, RX=0x33, RY=0x34, RZ=0x35, SL0=0x36, SL1=0x37, WHL=0x38, POV=0x39
    public enum HID_USAGES
    {
        HID_USAGE_X = 0x30,
        HID_USAGE_Y = 0x31,
        HID_USAGE_Z = 0x32,
        HID_USAGE_RX = 0x33,
        HID_USAGE_RY = 0x34,
        HID_USAGE_RZ = 0x35,
        HID_USAGE_SL0 = 0x36,
        HID_USAGE_SL1 = 0x37,
        HID_USAGE_WHL = 0x38,
        HID_USAGE_POV = 0x39
    }

    public class vJoy
    {
        //スタンドインのDevice ID、ドライバとDLLのバージョン、ボタンとPOVの数
        const uint DeviceId = 1;
        const UInt32 Version = 0x0001;
        const Int32 ButtonNumber = 8;
        const Int32 ContPovNumber = 0;
        const Int32 DiscPovNumber = 0;

        Boolean acquired = false;//AcquireVJDで取得したらOwnになる
        Dictionary<HID_USAGES, int> axisValues = new Dictionary<HID_USAGES, int>();//SetAxisで設定した軸の値

        public struct JoystickState
        {
        }

        public bool vJoyEnabled()
        {
            // Always true in this stub, unlike vJoy, where it reports whether the driver is
            // installed and enabled.
            return true;
        }

        public string GetvJoyManufacturerString()
        {
            return "MouseJoy stand-in";
        }

        public string GetvJoyProductString()
        {
            return "vJoy stand-in (no driver)";
        }

        public string GetvJoySerialNumberString()
        {
            return Version.ToString("X");
        }

        public VjdStat GetVJDStatus(UInt32 rID)
        {
            if (rID != DeviceId)
            {
                return VjdStat.VJD_STAT_MISS;
            }
            return acquired ? VjdStat.VJD_STAT_OWN : VjdStat.VJD_STAT_FREE;
        }

        public bool GetVJDAxisExist(UInt32 rID, HID_USAGES Axis)
        {
            //Device #1は全部の軸を持つ
            return rID == DeviceId;
        }

        public Int32 GetVJDButtonNumber(uint rID)
        {
            return rID == DeviceId ? ButtonNumber : 0;
        }

        public Int32 GetVJDContPovNumber(uint rID)
        {
            return rID == DeviceId ? ContPovNumber : 0;
        }

        public Int32 GetVJDDiscPovNumber(uint rID)
        {
            return rID == DeviceId ? DiscPovNumber : 0;
        }

        public bool DriverMatch(ref UInt32 DllVer, ref UInt32 DrvVer)
        {
            //ドライバとDLLは同じバージョン
            DllVer = Version;
            DrvVer = Version;
            // Always reports a match here, whereas vJoy compares the DLL and driver versions it
            // fills in.
            return true;
        }

        public bool AcquireVJD(UInt32 rID)
        {
            if (GetVJDStatus(rID) != VjdStat.VJD_STAT_FREE)
            {
                return false;
            }
            acquired = true;
            return true;
        }

        public bool SetAxis(Int32 value, UInt32 rID, HID_USAGES Axis)
        {
            //Ownの時だけ設定する(Device #1は全部の軸を持つ)、それ以外は何もせずfalseを返す
            if (GetVJDStatus(rID) != VjdStat.VJD_STAT_OWN)
            {
                return false;
            }
            // The value is only kept in this dictionary, while vJoy passes it to the virtual
            // device through the driver.
            axisValues[Axis] = value;
            return true;
        }
    }
}
