using UnityEngine;

// Battle formulas. All rates are percents: criticalValue 120 = 120 % of the damage on a critical
// hit, resist 30 = 30 % less damage, pierce 50 = half of that resist ignored.
public static class csMathManager
{
    // (damage + damageMulAdd %) [x critical %] - def, then cut by the target's resist and the
    // field's resist (each lowered by its pierce %); at least 1.
    public static int GetHeroDamage(bool _isCritical, float _damage, float _def, float _resist, float _fieldResist, float _piercePercent, float _fieldPiercePercent, float _criticalValue, float _damageMulAddValue)
    {
        float damage = _damage * (100f + _damageMulAddValue) * 0.01f;
        if (_isCritical)
            damage = damage * _criticalValue * 0.01f;
        damage -= _def;
        float resist = Mathf.Clamp(_resist * (100f - _piercePercent) * 0.01f, 0f, 100f);
        float fieldResist = Mathf.Clamp(_fieldResist * (100f - _fieldPiercePercent) * 0.01f, 0f, 100f);
        damage = damage * (100f - resist) * 0.01f * (100f - fieldResist) * 0.01f;
        return Mathf.Max(1, Mathf.FloorToInt(damage));
    }

    // Damage dealt to a monster-side defender: [x critical %] - def; at least 1.
    public static int GetMonsterDamage(bool _isCritical, float _damage, float _def, float _criticalValue)
    {
        float damage = _isCritical ? _damage * _criticalValue * 0.01f : _damage;
        return Mathf.Max(1, Mathf.FloorToInt(damage - _def));
    }

    // Distance on the field plane (z ignored).
    public static float GetDistance(csCharacterBase _from, csCharacterBase _to)
    {
        Vector3 gap = _to.mTransform.position - _from.mTransform.position;
        gap.z = 0f;
        return gap.magnitude;
    }

    // The character's place on the tile's row: its own x at the tile's height.
    public static Vector3 GetPosition(csCharacterBase _character, csTile _tile)
    {
        return new Vector3(_character.mTransform.position.x, _tile.mTransform.position.y, 0f);
    }
}
