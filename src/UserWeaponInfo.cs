/// <summary>
/// Current and previous weapon type and id, plus level, for one user.
/// </summary>
public class UserWeaponInfo
{
    public int userID;
    public int weaponType;  //固定炮类型，按照炮塔颜色区分：0：红炮，1：绿炮，2：蓝炮，3：橙炮，4：紫炮，5：金炮，6：钻石炮，7：彩虹炮
    public int weaponLv;
    public int weaponID;
    public int lastWeaponType;  //上一把炮的类型
    public int lastWeaponID;    //上一把炮的ID
}
