/*
 * Defines record classes for native exchange, each holding plain int values or string fields
 * paired with an int buffer size. Sequential layout keeps the fields in declared order. For each
 * pair, InitAllocData replaces the string with one filled with null characters whenever it is null
 * or shorter than its size, giving a buffer of size plus one. A caller sets the sizes first and
 * then calls InitAllocData before handing the object on for output. The int parameter of
 * InitAllocData is never read, and CFWRP_DB_Selparam sizes and fills its only string in its
 * constructor instead.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Management;
using System.Runtime.Serialization.Json;
using System.Net.NetworkInformation;
using System.Windows;



    #region クラス構造体定義
    /// <summary>
    /// ルータ情報情報構造体
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class CFWRP_DR_RouterApInfo
    {
        /// <summary>
        /// Each string field is followed by its int partner, which is the character capacity that
        /// InitAllocData checks the string against, so the partner must be set before InitAllocData
        /// runs.
        /// </summary>
        public string stDeviceID;           /*日時ID       */
        public int dwDeviceID;              /*日時IDBUF    */
        public string stTitle;              /*題名        */
        public int dwTitle;                 /*題名BUF     */
        public string stComment;            /*コメント      */
        public int dwComment;               /*コメントBUF   */
        /// <summary>
        /// The two reserved string and size pairs follow the same sizing rule as the named fields
        /// and are allocated in the same pass.
        /// </summary>
        public string stReserved1;          /*予備エリア１    */
        public int dwReserved1;             /*予備エリア１BUF */
        public string stReserved2;          /*予備エリア２    */
        public int dwReserved2;             /*予備エリア2BUF*/

        /// <summary>
        /// All strings start null and all sizes start at zero, so calling InitAllocData straight
        /// after construction gives every string a length of 1 holding only a null character.
        /// </summary>
        public CFWRP_DR_RouterApInfo()
        {
            this.stDeviceID = null;
            this.dwDeviceID = 0;
            this.stTitle = null;
            this.dwTitle = 0;
            this.stComment = null;
            this.dwComment = 0;
            this.stReserved1 = null;
            this.dwReserved1 = 0;
            this.stReserved2 = null;
            this.dwReserved2 = 0;
        }
        /************************************************************************/
        /*メモリ初期化処理                                                              */
        /*                                                                      */
        /*  名称        ： InitAllocData                                        */
        /*  機能        ： 出力用のメモリを確保する                                        */
        /*  戻値        ： void    なし                                            */
        /*  補足説明     ： なし                                                  */
        /************************************************************************/
        public void InitAllocData(int type)
        {
            // A string is replaced only when it is null or shorter than its size, so one at least
            // that long keeps its current contents. For example, with dwDeviceID 32, a
            // 10-character stDeviceID is replaced but a 40-character one is left alone.
            if (this.stDeviceID == null || this.stDeviceID.Length < this.dwDeviceID)
            {
                // The extra character leaves room for a terminating null, so a size of 32 yields
                // 33 null characters. A size of -1 yields an empty string, and -2 or less makes
                // the string constructor throw.
                this.stDeviceID = new string('\0', this.dwDeviceID + 1);
            }
            if (this.stTitle == null || this.stTitle.Length < this.dwTitle)
            {
                this.stTitle = new string('\0', this.dwTitle + 1);
            }
            if (this.stComment == null || this.stComment.Length < this.dwComment)
            {
                this.stComment = new string('\0', this.dwComment + 1);
            }
            if (this.stReserved1 == null || this.stReserved1.Length < this.dwReserved1)
            {
                this.stReserved1 = new string('\0', this.dwReserved1 + 1);
            }
            if (this.stReserved2 == null || this.stReserved2.Length < this.dwReserved2)
            {
                this.stReserved2 = new string('\0', this.dwReserved2 + 1);
            }
        }
    }
    /// <summary>
    /// インターネット情報構造体
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class CFWRP_DR_InternetInfo
    {
        /// <summary>
        /// Has the same fields, order and sizing rules as CFWRP_DR_RouterApInfo, so both map to the
        /// same layout.
        /// </summary>
        public string stDeviceID;           /*日時ID       */
        public int dwDeviceID;              /*日時IDBUF    */
        public string stTitle;              /*題名        */
        public int dwTitle;                 /*題名BUF     */
        public string stComment;            /*コメント      */
        public int dwComment;               /*コメントBUF   */
        public string stReserved1;          /*予備エリア１    */
        public int dwReserved1;             /*予備エリア１BUF */
        public string stReserved2;          /*予備エリア２    */
        public int dwReserved2;             /*予備エリア2BUF*/

        /// <summary>
        /// Leaves strings null and sizes zero until the caller fills in the sizes.
        /// </summary>
        public CFWRP_DR_InternetInfo()
        {
            this.stDeviceID = null;
            this.dwDeviceID = 0;
            this.stTitle = null;
            this.dwTitle = 0;
            this.stComment = null;
            this.dwComment = 0;
            this.stReserved1 = null;
            this.dwReserved1 = 0;
            this.stReserved2 = null;
            this.dwReserved2 = 0;
        }
        /************************************************************************/
        /*メモリ初期化処理                                                              */
        /*                                                                      */
        /*  名称        ： InitAllocData                                        */
        /*  機能        ： 出力用のメモリを確保する                                        */
        /*  戻値        ： void    なし                                            */
        /*  補足説明     ： なし                                                  */
        /************************************************************************/
        public void InitAllocData(int type)
        {
            // Each of the five pairs is checked on its own, so resizing one buffer never touches
            // the others.
            if (this.stDeviceID == null || this.stDeviceID.Length < this.dwDeviceID)
            {
                this.stDeviceID = new string('\0', this.dwDeviceID + 1);
            }
            if (this.stTitle == null || this.stTitle.Length < this.dwTitle)
            {
                this.stTitle = new string('\0', this.dwTitle + 1);
            }
            if (this.stComment == null || this.stComment.Length < this.dwComment)
            {
                this.stComment = new string('\0', this.dwComment + 1);
            }
            if (this.stReserved1 == null || this.stReserved1.Length < this.dwReserved1)
            {
                this.stReserved1 = new string('\0', this.dwReserved1 + 1);
            }
            if (this.stReserved2 == null || this.stReserved2.Length < this.dwReserved2)
            {
                this.stReserved2 = new string('\0', this.dwReserved2 + 1);
            }
        }
    }
    /// <summary>
    /// 判定ステータス構造体
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class CFWRP_DR_JudgmentStatus
    {
        /// <summary>
        /// Starts at 0, and nothing in these classes assigns it any other value.
        /// </summary>
        public int iStatus;             /*ステータス*/

        public CFWRP_DR_JudgmentStatus()
        {
            this.iStatus = 0;
        }
    }
    /// <summary>
    /// Holds a final X and Y position as two ints, both zero until assigned.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class CFWRP_DR_Position
    {
        public int iX;                  //* 最終ポジションのX
        public int iY;                  //* 最終ポジションのY

        public CFWRP_DR_Position()
        {
            this.iX = 0;
            this.iY = 0;
        }
    }
    ////////////////////////////////////////////////////////////////
    /// 1.		CFWRP_DB_Approach

    ////////////////////////////////////////////////////////////////
    [StructLayout(LayoutKind.Sequential)]
    public class CFWRP_DB_Approach
    {
        /// <summary>
        /// The approach number is a plain int and has no buffer, so InitAllocData skips it.
        /// </summary>
        public int dwApproachNo;            /* アプローチNo              */

        public string stApproach;           /* アプローチ文言           */
        public int dwApproach;              /* アプローチ文言バッファ   */

        /// <summary>
        /// The button type is an int with no string partner, so InitAllocData leaves it as it is.
        /// </summary>
        public int dwButtonType;            /* ボタン種別 */

        public string stRunBtnName;         /* 実行ボタン名称           */
        public int dwRunBtnName;            /* 実行ボタン名称バッファ   */

        public string stRunFile;            /* 実行ファイル名称         */
        public int dwRunFile;               /* 実行ファイル名称バッファ */

        public string stAfterInformation;   /* あと情報                 */
        public int dwAfterInformation;      /* あと情報バッファ         */

        public CFWRP_DB_Approach()
        {
            this.dwApproachNo = 0;
            this.stApproach = null;
            this.dwApproach = 0;
            this.dwButtonType = 0;
            this.stRunBtnName = null;
            this.dwRunBtnName = 0;
            this.stRunFile = null;
            this.dwRunFile = 0;
            this.stAfterInformation = null;
            this.dwAfterInformation = 0;
        }

        /************************************************************************/
        /*メモリ初期化処理                                                              */
        /*                                                                      */
        /*  名称        ： InitAllocData                                        */
        /*  機能        ： 出力用のメモリを確保する                                        */
        /*  戻値        ： void    なし                                            */
        /*  補足説明     ： なし                                                  */
        /************************************************************************/
        public void InitAllocData(int type)
        {
            // Only the four string and size pairs are allocated. The approach number and button
            // type keep whatever values they already hold.
            if (this.stApproach == null || this.stApproach.Length < this.dwApproach)
            {
                this.stApproach = new string('\0', this.dwApproach + 1);
            }
            if (this.stRunBtnName == null || this.stRunBtnName.Length < this.dwRunBtnName)
            {
                this.stRunBtnName = new string('\0', this.dwRunBtnName + 1);
            }
            if (this.stRunFile == null || this.stRunFile.Length < this.dwRunFile)
            {
                this.stRunFile = new string('\0', this.dwRunFile + 1);
            }
            if (this.stAfterInformation == null || this.stAfterInformation.Length < this.dwAfterInformation)
            {
                this.stAfterInformation = new string('\0', this.dwAfterInformation + 1);
            }
        }
    }

    ////////////////////////////////////////////////////////////////
    /// 2.		CFWRP_DB_Diagtbl 

    ////////////////////////////////////////////////////////////////
    [StructLayout(LayoutKind.Sequential)]
    public class CFWRP_DB_Diagtbl
    {
        /// <summary>
        /// Five plain int attributes come first, so their positions in the sequential layout stay
        /// fixed ahead of the string fields.
        /// </summary>
        public int dwAttribute;             /* 属性         */
        public int dwAttributeTcp;          /* 属性 TCP/IP  */
        public int dwAttributeDev;          /* 属性 機種    */
        public int dwOSType;                /* OS種別          */
        public int dwDeviceType;            /* 機種種別         */

        public string stEvent;              /* 状態/事象        */
        public int dwEvent;                 /* 状態/事象 BUF    */

        public string stPictureFile;        /* 画像ファイル名   */
        public int dwPictureFile;           /* 画像ファイル名BUF*/

        /// <summary>
        /// The cause number is an int and is not touched by InitAllocData.
        /// </summary>
        public int dwCauseNo;               /* 推定原因No. */

        public string stCause;              /* 原因文        */
        public int dwCause;                 /* 原因文 BUF    */

        /// <summary>
        /// The approach count is a plain int placed between the cause text and the device ID, so
        /// moving it would shift the layout of the fields after it.
        /// </summary>
        public int dwApproachNum;           /* アプローチID       */

        public string stDeviceID;           /* デバイスID         */
        public int dwDeviceID;              /* デバイスID BUF     */
        public CFWRP_DB_Diagtbl()
        {
            this.dwAttribute = 0;
            this.dwAttributeTcp = 0;
            this.dwAttributeDev = 0;
            this.dwOSType = 0;
            this.dwDeviceType = 0;
            this.stEvent = null;
            this.dwEvent = 0;
            this.stPictureFile = null;
            this.dwPictureFile = 0;
            this.dwCauseNo = 0;
            this.stCause = null;
            this.dwCause = 0;
            this.dwApproachNum = 0;
            this.stDeviceID = null;
            this.dwDeviceID = 0;
        }

        /************************************************************************/
        /*メモリ初期化処理                                                              */
        /*                                                                      */
        /*  名称        ： InitAllocData                                        */
        /*  機能        ： 出力用のメモリを確保する                                        */
        /*  戻値        ： void    なし                                            */
        /*  補足説明     ： なし                                                  */
        /************************************************************************/
        public void InitAllocData(int type)
        {
            // Sizes four buffers, namely event, picture file, cause and device ID, each as its
            // size plus one when it is missing or too short.
            if (this.stEvent == null || this.stEvent.Length < this.dwEvent)
            {
                this.stEvent = new string('\0', this.dwEvent + 1);
            }
            if (this.stPictureFile == null || this.stPictureFile.Length < this.dwPictureFile)
            {
                this.stPictureFile = new string('\0', this.dwPictureFile + 1);
            }
            if (this.stCause == null || this.stCause.Length < this.dwCause)
            {
                this.stCause = new string('\0', this.dwCause + 1);
            }
            if (this.stDeviceID == null || this.stDeviceID.Length < this.dwDeviceID)
            {
                this.stDeviceID = new string('\0', this.dwDeviceID + 1);
            }
        }
    }

    ////////////////////////////////////////////////////////////////
    ///	3.		CFWRP_DB_Selparam

    ////////////////////////////////////////////////////////////////
    [StructLayout(LayoutKind.Sequential)]
    public class CFWRP_DB_Selparam
    {
        /// <summary>
        /// Search type and cause number are plain ints left at zero by the constructor.
        /// </summary>
        public int dwType;                  /* 検索タイプ       */

        public int dwCauseNo;               /* 推定原因No.      */

        /// <summary>
        /// Each mask sits directly before the attribute value it is paired with, and all three
        /// pairs start at zero.
        /// </summary>
        public int dwAttribMask;            /* 属性マスク       */
        public int dwAttribute;             /* 属性             */

        public int dwAttribTcpMask;         /* 属性 TCP/IP マスク */
        public int dwAttributeTcp;          /* 属性 TCP/IP      */

        public int dwAttribDevMask;         /* 属性　機種 マスク */
        public int dwAttributeDev;          /* 属性　機種       */

        public string stDeviceID;           /* デバイスID       */
        public int dwDeviceID;              /* デバイスIDBUF    */
        public CFWRP_DB_Selparam()
        {
            this.dwType = 0;
            this.dwCauseNo = 0;
            this.dwAttribMask = 0;
            this.dwAttribute = 0;
            this.dwAttribTcpMask = 0;
            this.dwAttributeTcp = 0;
            this.dwAttribDevMask = 0;
            this.dwAttributeDev = 0;
            this.stDeviceID = null;
            // The device ID capacity is fixed at 260 here rather than left for the caller to set.
            this.dwDeviceID = 260;
            // This test is always true at this point because stDeviceID was just set to null, so
            // every new instance allocates it.
            if (this.stDeviceID == null || this.stDeviceID.Length < this.dwDeviceID)
            {
                // Builds 261 null characters from the size of 260. The class has no InitAllocData,
                // so changing dwDeviceID later does not resize this string.
                this.stDeviceID = new string('\0', this.dwDeviceID + 1);
            }
        }
    }
    #endregion
