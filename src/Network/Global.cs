/*
 * Declares the shared state enums for touch input, control direction, game mode, match, camera and
 * tutorial views, and, in the Network namespace, the CMID message-ID constants. Each enum starts
 * at an explicit 0, so a default-initialized field holds its first member.
 */
using UnityEngine;
  
#region Define
public enum TOUCH_STATE
{
    TS_NONE = 0,
    TS_ON,
    TS_DOWN,
    TS_DOWNED,
    TS_UP,
    TS_INACTIVE,
    TS_ACTIVE,
    TS_NORMAL,
    TS_NOUSE,

    /// <summary>
    /// The texture states continue the numbering after TS_NOUSE, so TS_TEX0 to TS_TEX3 are 9 to 12.
    /// </summary>
    TS_TEX0,
    TS_TEX1,
    TS_TEX2,
    TS_TEX3,
};
public enum INPUT_STATE
{
    NO_TOUCH = 0,
    DOWN,
    DOWNED,
    UP,
    STAY,
};
public enum CONTROL_STATE
{ 
    CONTROL_NONE = 0,
    CONTROL_UP,
    CONTROL_DOWN,
    CONTROL_LEFT,
    CONTROL_RIGHT,
    CONTROL_ANGLELEFT,
    CONTROL_ANGLERIGHT,
};
public enum GAME_STATE
{
    MENU = 0,
    PLAY,
    ONLINE,
    SHOP,
    OPTION,
    RESULT,
    TUTORIAL,
    TUTORIALMENU,
    MATCHLOBBY,
    MATCHPLAY,
    PRATICE,
};

public enum MATCH_STATE
{
    NONE = 0,
    WAITING,
    PROPOSE,
    PREPARE,
    PLAY,
    RESULT,
}
public enum CAMERA_FOLLOW
{
    CAMERA_NORMAL = 0,
    CAMERA_ZOOM,
    CAMERA_HIGH,
    CAMERA_EYEMODE,
};
public enum CAMERA_MODE
{
    CAMERAMODE_REAL = 0,
    CAMERAMODE_FOLLOW,
};
public enum eCAMERA_STATE
{
    PLAY = 0,
    KICK,
    SCORE,
    OPENING,
};
public enum TUTO_STATE
{
    INIT_VIEW = 0,
    PART_VIEW,
};
#endregion
 
namespace Network
{
    internal static class CMID
    {
        //********************* 공통부분 *************************//
        public const ushort HEADER_SIZE = 10;
        /// <summary>
        /// Each offset is the base of one message group: the welcome acknowledgment takes the BS
        /// base value itself, and the FJ IDs count up from 12288.
        /// </summary>
        public const ushort OFFSET_CS_BS = 9472;      // Offset Login
        public const ushort OFFSET_CS_FJ = 12288;     // Offset Login

        public const ushort CS_BS_WELCOME_ACK = 9472;     // Welcome Ack

        /// <summary>
        /// Each request ID is odd and its response is the next number, from 12289/12290 up to
        /// 12299/12300, so every acknowledgment here is its request plus 1.
        /// </summary>
        public const ushort CS_FJ_CONNECT_REQ = 12289;     // Login Request
        public const ushort CS_FJ_CONNECT_ACK = 12290;     // Login Response

        public const ushort CS_FJ_NETCHECK_REQ = 12291;     // 네트워크 체크 Request
        public const ushort CS_FJ_NETCHECK_ACK = 12292;     // 네트워크 체크 Response
        
        public const ushort CS_FJ_RECORDREG_REQ = 12293;    // 기록 등록 요청
        public const ushort CS_FJ_RECORDREG_ACK = 12294;    // 기록 등록 응답
        
        public const ushort CS_FJ_PAID_REQ = 12295;    // 유료 아이템 구매
        public const ushort CS_FJ_PAID_ACK = 12296;    // 유료 아이템 구매
        
        //************ 신규 프로토콜 목록 ************************ //
        public const ushort CS_FJ_REWARD_REQ = 12297;

        public const ushort CS_FJ_REWARD_ACK = 12298;   // *복귀보상 받기

        public const ushort CS_FJ_RANK_REQ = 12299;   // *랭킹 조회

        public const ushort CS_FJ_RANK_ACK = 12300;   // *랭킹 조회
    }
}
