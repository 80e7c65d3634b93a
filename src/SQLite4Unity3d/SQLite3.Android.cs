/*
 * Loads the stlport_shared native library through java.lang.System once, when Init first forces
 * the static constructor to run.
 */
using UnityEngine;

namespace SQLite4Unity3d {
  public static class SQLite3AndroidLoadLibrary {
    static SQLite3AndroidLoadLibrary() {
      AndroidJavaClass cls_JavaSystem = new AndroidJavaClass("java.lang.System");
      cls_JavaSystem.CallStatic("loadLibrary", "stlport_shared");
    }
    public static void Init() { }
  }
}
