/*
 * Starts the WinForms application: it shows and paints a splash form, starts a JIT profile and
 * builds the main form. It runs CheckProtect before the splash closes and Application.Run begins.
 * CheckProtect takes one of two paths depending on Dorlevel.FutonCalc.a.g(). A failed check ends
 * the process with exit code 0.
 */
using FormSplash.Forms;
using System;
using System.Security.Policy;
using System.Windows.Forms;

namespace Dorlevel.Applications.FutonKago.Forms
{
    using System;
    using System.Security.Policy;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    static class Program
    {
        /// <summary>
        /// メインフォームプロパティ
        /// </summary>
        private static MainForm _mainFormObj;

        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            SplashForm splash = new SplashForm();
            splash.Show();//スプラッシュ画面表示
            // DoEvents lets the splash paint before the blocking work below.
            Application.DoEvents();//スプラッシュ画面優先
            //JITの最適化を有効にします
            System.Runtime.ProfileOptimization.SetProfileRoot(AppDomain.CurrentDomain.BaseDirectory);
            // The profile file lives in the executable's directory and is named after it: App.exe
            // gives App.JIT.Profile.
            System.Runtime.ProfileOptimization.StartProfile(
                System.IO.Path.GetFileNameWithoutExtension(Application.ExecutablePath) + ".JIT.Profile");

            // Created before the checks so that its handle exists for the later call; CheckProtect
            // receives the splash handle.
            _mainFormObj = new MainForm();

            // プロテクト
            CheckProtect(splash.Handle);

            if (splash != null) // Nullチェック
            {
                splash.Close();
            }
            if (Dorlevel.FutonCalc.a.g() == true)
            {
                Dorlevel.FutonCalc.a.e("KAG00034-04", _mainFormObj.Handle,"Futonkago");
            }


            Application.Run(_mainFormObj);
        }

        /// <summary>
        /// Returns normally only when its checks pass or the entry assembly is null.
        /// </summary>
        public static void CheckProtect(IntPtr hwnd)
        {
            if (Dorlevel.FutonCalc.a.g() == true)
            {
                Dorlevel.FutonCalc.a.j();
                if (Dorlevel.FutonCalc.a.n() == false)
                {
                    System.Environment.Exit(0);
                }

                Dorlevel.FutonCalc.a.e("KAG00034-04", hwnd,"Futonkago");
                if (Dorlevel.FutonCalc.a.o(true) != 0)
                {
                    System.Environment.Exit(0);
                }

                // 無視か無視じゃないか
                Dorlevel.FutonCalc.a.h(false);
                return;
            }

            // On the second path the DLL must sit in the base directory; otherwise a message is
            // shown and the process exits. Each failure after ProtectCheck calls ProtectLogout
            // before exiting.
            if (!System.IO.File.Exists(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "G_ProchB.dll")))
            {
                System.Windows.Forms.MessageBox.Show("G_ProchB.dll が見つからなかったため、このアプリケーションを開始できませんでした。アプリケーションをインストールし直すとこの問題は解決される場合があります。", Application.ProductName);
                System.Environment.Exit(0);
            }
            Dorlevel.FutonCalc.Protect rj = new Dorlevel.FutonCalc.Protect();
            MainForm.FuttonKagero futon = new MainForm.FuttonKagero();
            if (rj.ProtectCheck(hwnd) == false)
            {
                rj.ProtectLogout();
                System.Environment.Exit(0);
            }

            futon.CheckTempDir();

            if (futon.CheckTempDir2() == false)
            {
                rj.ProtectLogout();
                System.Environment.Exit(0);
                return;
            }

            // 非別売品
            var rj1 = new Dorlevel.FutonCalc.Protect();
            // An empty serial code counts as a failure.
            System.Text.StringBuilder KeyCode = rj1.GetKeySerialCode();
            if (KeyCode.Length == 0)
            {
                rj.ProtectLogout();
                System.Environment.Exit(0);
                return;
            }

            // Assemblyのインスタンス化
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetEntryAssembly();
            if (asm == null)
            {
                return;
            }

            // Runs UpdateChecker.exe from the entry assembly's directory with "Futonkago" and the
            // key code. It runs on a pool thread and is waited for there, so Main reaches
            // Application.Run without blocking.
            Task.Factory.StartNew(() =>
            {
                System.Diagnostics.Process p = new System.Diagnostics.Process();
                System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo();

                // 自身の絶対パスを取得
                var selfPath = System.IO.Path.GetDirectoryName(asm.Location);
                if (selfPath == null)
                {
                    return;
                }

                var exe = System.IO.Path.Combine(selfPath, "UpdateChecker.exe ");
                psi.FileName = exe;
                psi.Arguments = " Futonkago " + KeyCode;
                psi.UseShellExecute = false;
                psi.CreateNoWindow = false;
                psi.WorkingDirectory = selfPath;

                p.StartInfo = psi;
                p.Start();
                p.WaitForExit();
            });
        }
    }
}
