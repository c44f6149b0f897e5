// Stand-in for the Invector shooter asset: ammo entries, the ammo manager, guns and the shooter.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Invector
{
    public class Ammo
    {
        public string weaponName;
        public int count;
    }
}

public class vAmmoManager : MonoBehaviour
{
    public List<Invector.Ammo> ammos = new List<Invector.Ammo>();
    public int totalAmmo;

    public void UpdateTotalAmmo() { totalAmmo = ammos.Sum(a => a.count); }
}

public class vShooterWeapon : MonoBehaviour
{
    public int ammo;
}

public class vShooterManager : MonoBehaviour
{
    public GameObject rightWeapon;

    public void SetRightWeapon(GameObject weapon) { rightWeapon = weapon; }
}
