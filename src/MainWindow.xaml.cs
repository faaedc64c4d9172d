/*
 * Lets a user run as administrator enter an encrypted key, look up the matching student record
 * through AlunoModel, and then install and activate that student's Windows product key with
 * slmgr.vbs. Validation comes first: btnValidarAluno_Click checks and decrypts the typed key,
 * fetches the record into the shared aluno field, and enables the activate button only when the
 * record passes. AtivarWindows then installs the key, activates it, and reports the new status
 * back to the API. Each step writes timestamped lines to txtLogAtivacao.
 */
using AcpbiAcivateClassLibrary.Entities;
using AcpbiAcivateClassLibrary.Util;
using AcpbiActivate.Model;
using System;
using System.Diagnostics;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace AcpbiActivate
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Holds the record from the most recent lookup that did not throw; the key step and the
        /// status update both read it.
        /// </summary>
        Aluno aluno;

        public MainWindow()
        {
            InitializeComponent();

            //usuario esta ou não executando como admin
            if (!IsAdministrator())
            {
                btnValidarAluno.IsEnabled = false;
                txtChave.IsEnabled = false;
                lblStatus.Text = "O PROGRAMA PRECISA SER EXECUTADO COMO ADMINISTRADOR.";
                imgStatus.Source = new BitmapImage(new Uri(@"Assets/Fail.png", UriKind.Relative));
            }


        }

        private void btnAtivarWindows_Click(object sender, RoutedEventArgs e)
        {
            AtivarWindows();
        }


        private void AtivarWindows()
        {
            // After a successful run the button text is set to exactly this string, so later
            // clicks return here without running slmgr again.
            if (btnAtivarWindows.Content == "WINDOWS ATIVADO!") return;

            txtLogAtivacao.Text = string.Empty;
            txtLogAtivacao.AppendText($"{DateTime.Now}: Iniciando processo de ativação do Windows." + Environment.NewLine);

            try
            {
                // The key is installed before activation. If the record has no stored key,
                // AplicarChaveWindows only logs, and activation still runs against whichever key
                // is already installed.
                AplicarChaveWindows();

                AtivarChaveWindows();

                txtLogAtivacao.AppendText($"{DateTime.Now}: Processo de ativação do Windows finalizado com sucesso." + Environment.NewLine);
                btnAtivarWindows.Background = Brushes.Green;
                btnAtivarWindows.Content = "WINDOWS ATIVADO!";
                btnAtivarWindows.FontWeight = FontWeights.Bold;

                // The API update runs only after both slmgr steps complete without an exception.
                AlunoModel.AtualizarStatusAtivacaoAluno(aluno.Id);
            }
            catch (Exception)
            {
                txtLogAtivacao.AppendText($"{DateTime.Now}: Processo finalizado com erro." + Environment.NewLine);
            }
        }


        private void AplicarChaveWindows()
        {
            try
            {
                if (aluno != null && aluno.ChaveWindows != null && !string.IsNullOrEmpty(aluno.ChaveWindows.Chave))
                {
                    // The stored key uses the application password, which is a different key from
                    // the one that decrypts the typed value in btnValidarAluno_Click.
                    var chave = StringCipher.Decrypt(aluno.ChaveWindows.Chave, GlobalStrings.PasswordKeyApplication);
                    // Keeps only letters, digits and hyphens, so the decrypted value goes onto the
                    // command line as a single token. For example, "AB12-CD34 &x" becomes
                    // "AB12-CD34x". A null result becomes an empty string.
                    chave = Regex.Replace(chave ?? string.Empty, "[^A-Za-z0-9-]", string.Empty);

                    txtLogAtivacao.AppendText($"{DateTime.Now}: Aplicando chave de ativação do aluno." + Environment.NewLine);

                    // cscript runs slmgr.vbs from System32 with a hidden window. //B selects batch
                    // mode and //Nologo suppresses the banner, so no script dialogs appear.
                    var processApply = new Process
                    {
                        StartInfo =
                        {
                            FileName = "cscript",
                            WorkingDirectory = @"C:\Windows\System32\",
                            Arguments = $"//B //Nologo slmgr.vbs -ipk {chave}",
                            WindowStyle = ProcessWindowStyle.Hidden
                        }
                    };
                    processApply.Start();
                    // This blocks the UI thread until slmgr exits. The success line below is
                    // written once the process has exited.
                    processApply.WaitForExit();
                    processApply.Dispose();

                    txtLogAtivacao.AppendText($"{DateTime.Now}: Chave de ativação do aluno aplicada com sucesso." + Environment.NewLine);
                }
                else
                {
                    txtLogAtivacao.AppendText($"{DateTime.Now}: Chave de ativação não definida para o aluno." + Environment.NewLine);
                }
            }
            catch (Exception)
            {
                txtLogAtivacao.AppendText($"{DateTime.Now}: Erro no processo de aplicação da chave de ativação do aluno." + Environment.NewLine);
                // Rethrowing stops AtivarWindows before activation and before the status update.
                throw;
            }
        }

        private void AtivarChaveWindows()
        {
            try
            {
                txtLogAtivacao.AppendText($"{DateTime.Now}: Ativando o Windows." + Environment.NewLine);

                var processActivate = new Process
                {
                    StartInfo =
                    {
                        FileName = "cscript",
                        WorkingDirectory = @"C:\Windows\System32\",
                        Arguments = "//B //Nologo slmgr.vbs -ato",
                        WindowStyle = ProcessWindowStyle.Hidden
                    }

                };
                processActivate.Start();
                processActivate.WaitForExit();
                processActivate.Dispose();

                txtLogAtivacao.AppendText($"{DateTime.Now}: Windows ativado com sucesso." + Environment.NewLine);
            }
            catch (Exception)
            {
                txtLogAtivacao.AppendText($"{DateTime.Now}: Erro no processo de ativação do Windows." + Environment.NewLine);
                // Rethrowing lets AtivarWindows log the overall failure and skip the API update.
                throw;
            }
        }

        private void btnValidarAluno_Click(object sender, RoutedEventArgs e)
        {
            // Only a completely empty box is rejected here. Whitespace-only text goes on to the
            // Base64 check.
            if (txtChave.Text == string.Empty)
            {
                lblStatus.Text = "Para validar o aluno é necessário inserir a Chave.";
                imgStatus.Source = new BitmapImage(new Uri(@"Assets/Fail.png", UriKind.Relative));
                return;
            }


            if (!ValidarTipoDaChave())
            {
                lblStatus.Text = "A Chave não está no formato correto.";
                imgStatus.Source = new BitmapImage(new Uri(@"Assets/Fail.png", UriKind.Relative));
                return;
            }






            txtLogAtivacao.Text = string.Empty;
            // The activate button stays disabled until this run reaches the success branch below.
            // Every early return leaves it disabled.
            btnAtivarWindows.IsEnabled = false;
            var model = new AlunoModel();

            txtLogAtivacao.AppendText($"{DateTime.Now}: Recuperando dados do aluno." + Environment.NewLine);

            // The trimmed text is decrypted with the email password, and the result is used as the
            // record id in the API path. A null result is treated as a badly formatted key.
            var chave = StringCipher.Decrypt(txtChave.Text.Trim(), GlobalStrings.PasswordKeyEmail);
            if (chave == null)
            {
                lblStatus.Text = "A Chave não está no formato correto.";
                imgStatus.Source = new BitmapImage(new Uri(@"Assets/Fail.png", UriKind.Relative));
                return;
            }

            try
            {
                aluno = model.GetAluno(chave);
            }
            catch (Exception)
            {
                txtLogAtivacao.AppendText($"{DateTime.Now}: Erro ao recuperar os dados do aluno." + Environment.NewLine);
                lblStatus.Text = "Não foi possível recuperar os dados do aluno.";
                imgStatus.Source = new BitmapImage(new Uri(@"Assets/Fail.png", UriKind.Relative));
                return;
            }

            //Validando os dados do aluno
            txtLogAtivacao.AppendText($"{DateTime.Now}: Validando dados do aluno." + Environment.NewLine);


            // A status of 0 shows a pending warning, 2 means the key was already used, and 1
            // continues to validation. Any other value returns without changing the status label
            // or enabling activation.
            if (aluno.StatusAtivacaoAluno == 0)
            {
                lblStatus.Text = "A Chave ainda está em processo de validação. Essa etapa pode demorar até 72 horas.";
                imgStatus.Source = new BitmapImage(new Uri(@"Assets/Warning.png", UriKind.Relative));
                return;
            }
            if (aluno.StatusAtivacaoAluno == 2)
            {
                lblStatus.Text = "Chave já utilizada.";
                imgStatus.Source = new BitmapImage(new Uri(@"Assets/Fail.png", UriKind.Relative));
                return;
            }

            if (aluno.StatusAtivacaoAluno == 1)
            {
                // Name, email and stored key must all be present and the status must still be 1
                // before the student's details are shown and activation is enabled.
                if (model.ValidarAluno(aluno))
                {
                    txtNome.Text = aluno.Nome;
                    txtEmail.Text = aluno.Email;
                    imgStatus.Source = new BitmapImage(new Uri(@"Assets/Ok.png", UriKind.Relative));

                    lblStatus.Text = "Aluno liberado para ativação.";

                    btnAtivarWindows.IsEnabled = true;
                }
                else
                {
                    imgStatus.Source = new BitmapImage(new Uri(@"Assets/Fail.png", UriKind.Relative));

                    lblStatus.Text = "Não foi possível validar o aluno. Entre em contato com o Suporte Cursos através do e-mail: contato@cursos.example";

                    btnAtivarWindows.IsEnabled = false;
                }
            }

        }

        private bool ValidarTipoDaChave()
        {
            bool validateIsBase64String = true;

            try
            {
                // The decoded bytes are discarded; only whether parsing throws matters.
                Convert.FromBase64String(txtChave.Text);
            }
            catch (Exception)
            {
                validateIsBase64String = false;

            }

            return validateIsBase64String;
        }

        public static bool IsAdministrator()
        {
            // With UAC, IsInRole reports Administrator only when the process is running elevated.
            var identity = WindowsIdentity.GetCurrent();
            var principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }
    }
}
