/*
 * Shared numeric codes: skill kinds, buff kinds and one handbook state constant, used as plain
 * ints across the game's tables.
 */
namespace DataStruct{
    //技能类型 (RocketView._type: 1 自动导弹, 2 手动导弹, 3 核弹, 4 流星雨, 5 重磅炸弹, 6 激光; GOLD == MANUAL_MISSILE: _type > GOLD 为技能)
    public enum Skill_Type{
        NULL = 0,
        AUTO_MISSILE = 1,
        MANUAL_MISSILE = 2,
        /// <summary>
        /// Because GOLD and MANUAL_MISSILE share 2, a value of 2 equals both names, and its
        /// ToString may print either one.
        /// </summary>
        GOLD = 2,
        NUCLEAR_BOMB = 3,
        MISSILE_RAIN = 4,
        HIGH_EXPLOSIVE_BOMB = 5,
        LASER = 6,
        SNAP = 7,
    }
    //BUFF类型 (Buff表 Function)
    public enum Buff_Type{
        /// <summary>
        /// Numbering starts at 1, so default(Buff_Type), which is 0, matches no named member.
        /// </summary>
        AUTO_MISSILE_INCOME = 1,
        DAMAGE_TOWARSHIPS = 2,
        DAMAGE_TO_SPACECRAFT = 3,
        GOLD_INCOME = 4,
        MANUAL_MISSILE_DAMAGE = 5,
        MANUAL_MISSILE_DOUBLE = 6,
        MANUAL_MISSILE_INCOME = 7,
        MISSILE_DAMAGE = 8,
        MISSILE_DAMAGEANDRANGE = 9,
        MISSILE_FREQUENCY = 10,
        MISSILE_INCOME = 11,
        MISSILE_RANGE = 12,
        OTHER_MISSILE_DOUBLE = 13,
        PLANET_POPULATION_DENSITY = 14,
        PLANET_POPULATION_INCOME = 15,
        SKILL_CD_TIME = 16,
        SKILL_INCOME = 17,
        SPACECRAFTGROUP_FREQUENCY = 18,
        SPACECRAFTGROUP_NUMBER = 19,
        SPACECRAFT_FREQUENCY = 20,
        SPACECRAFT_INCOME = 21,
        TRANSPORTING_FREQUENCY = 22,
        WARSHIPS_FREQUENCY = 23,
        WARSHIPS_INCOME = 24,
    }
    //图鉴飞船状态
    public static class PlanetData_State{
        public const int NOT_FIND = 0;
    }
}
