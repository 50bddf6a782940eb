/*
 * Two static methods taking a tower GameObject; both have empty bodies.
 */
using UnityEngine;

public class TowerUtils {

    public static void addTowerToMap(GameObject tower) {
    }

    public static void removeTowerFromMap(GameObject tower) {
    }
}
