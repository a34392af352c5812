/*
 * Declares two integer enums whose members are numbered from 1, so no named member has the default
 * value 0.
 */
namespace GARVILIO
{
    public enum DOOR_TYPE
    {
        ONE_DOOR = 1,
        TWO_DOOR = 2,
        MATHERCHILD_DOOR = 3,
        PUSH_DOOR = 4
    }

    public enum DOOR_CREATE_STATE
    {
        DOOR_CREATE_DRAW = 1,
        DOOR_CREATE_OPERATE = 2,
        Door_Move_Body = 3,
        Door_Move_Point = 4
    }
}
