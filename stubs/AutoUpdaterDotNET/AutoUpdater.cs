namespace AutoUpdaterDotNET { public static class AutoUpdater {} }
