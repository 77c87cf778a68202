/*
 * Checks IMAP credentials and prepares an IMAP destination before a conversion, using two IMAP
 * libraries. ChilkatImapOption picks the host and port from OutputKind or from the host and port
 * boxes, then test-logs in over SSL with a Chilkat Imap object. It calls StartConversion only
 * after a login succeeds, and each failure after unlocking shows a message box and calls ResetUi.
 * TryCreateFolder repeats the same host selection with a MailBee Imap object, then makes sure the
 * folder named in outputPathBox exists on the server, retrying under a prefixed name and, for some
 * OutputKind values, on other hosts. Both methods write the chosen values into the shared Host,
 * ServerPort, UserName and Password fields.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Chilkat;
using Resources;

namespace WelneLix
{
	public partial class MainWindow : Form
	{
		/// <summary>
		/// Runs only when both the user name and password boxes hold non-blank text; otherwise it
		/// shows an OutputKind-specific prompt. Success ends in StartConversion, and every other
		/// path returns after a message box.
		/// </summary>
		public void ChilkatImapOption()
		{
			string text;
			MessageBoxButtons buttons;
			try
			{
				// imapSeparator is cleared at the start of every run, before any check can return.
				this.imapSeparator = "";
				if ((this.UserNameTextBox.Text.Trim() != string.Empty) && (this.PasswordTextBox.Text.Trim() != string.Empty))
				{
					// The Chilkat object is created and unlocked in its own try, so a false result
					// and an exception from UnlockComponent end in the same error message; this
					// path returns without calling ResetUi.
					Imap chilkatIMAP = null;
					try
					{
						chilkatIMAP = new Imap();
						bool flag = chilkatIMAP.UnlockComponent(StringResources.GetString(24613));

						if (!flag)
						{
							buttons = MessageBoxButtons.OK;
							MessageBox.Show(StringResources.GetString(24668), this.messageBoxTitle, buttons, MessageBoxIcon.Hand);
							return;
						}
					}
					catch
					{
						buttons = MessageBoxButtons.OK;
						MessageBox.Show(StringResources.GetString(24668), this.messageBoxTitle, buttons, MessageBoxIcon.Hand);
						return;
					}

					try
					{
						this.ShowStatusMessage(-1);
						// Fixed OutputKind values pick a host from resources and port 993, the
						// standard IMAP-over-TLS port; value 38 takes both from the text boxes.
						// Any other value leaves Host and ServerPort as they were.
						if (this.OutputKind == 29 || this.OutputKind == 35)
						{
							this.Host = StringResources.GetString(24776);
							this.ServerPort = 993;
						}
						else if (this.OutputKind == 31)
						{
							this.Host = StringResources.GetString(24826);
							this.ServerPort = 993;
						}
						else if (this.OutputKind == 36)
						{
							this.Host = StringResources.GetString(24865);
							this.ServerPort = 993;
						}
						else if (this.OutputKind == 37)
						{
							this.Host = StringResources.GetString(24922);
							this.ServerPort = 993;
						}
						else if (this.OutputKind == 38)
						{
							// For a custom server both boxes must be filled; the host box is
							// checked first, so when both are blank only the host prompt is shown.
							if (this.HostTextBox.Text.Trim() == string.Empty || this.PortTextBox.Text.Trim() == string.Empty)
							{
								if (this.HostTextBox.Text.Trim() == string.Empty)
								{
									text = StringResources.GetString(24985);
								}
								else
								{
									text = StringResources.GetString(25042);
								}
								buttons = MessageBoxButtons.OK;
								MessageBox.Show(text, this.messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
								this.ResetUi();
								return;
							}
							this.Host = this.HostTextBox.Text;
							// The TryParse result is ignored: a port such as "99a" fails to parse
							// and leaves ServerPort at 0.
							int.TryParse(this.PortTextBox.Text, out this.ServerPort);
						}

						this.UserName = this.UserNameTextBox.Text;
						this.Password = this.PasswordTextBox.Text;
						string login = this.UserName;
						// Ssl is set to true for every connection attempt, including the custom
						// host.
						chilkatIMAP.Ssl = true;
						chilkatIMAP.Port = this.ServerPort;
						bool connected = chilkatIMAP.Connect(this.Host);
						// loggedIn starts true so that a failed Connect alone is caught by
						// !connected in the check below. The session is disconnected right after
						// login because it only tests the credentials.
						bool loggedIn = true;
						if (connected)
						{
							loggedIn = chilkatIMAP.Login(login, this.Password);
							chilkatIMAP.Disconnect();
						}
						if (!connected || !loggedIn)
						{
							// For OutputKind 37 a failed attempt is retried on two further
							// resource hosts in turn, each on port 993; the error is shown only
							// when the third attempt also fails.
							if (this.OutputKind == 37)
							{
								this.Host = StringResources.GetString(25107);
								this.ServerPort = 993;
								this.UserName = this.UserNameTextBox.Text;
								this.Password = this.PasswordTextBox.Text;
								login = this.UserName;

								chilkatIMAP.Ssl = true;
								chilkatIMAP.Port = this.ServerPort;
								connected = chilkatIMAP.Connect(this.Host);
								loggedIn = true;
								if (connected)
								{
									loggedIn = chilkatIMAP.Login(login, this.Password);
									chilkatIMAP.Disconnect();
								}
								if (!connected || !loggedIn)
								{
									this.Host = StringResources.GetString(25170);
									this.ServerPort = 993;
									this.UserName = this.UserNameTextBox.Text;
									this.Password = this.PasswordTextBox.Text;
									login = this.UserName;

									chilkatIMAP.Ssl = true;
									chilkatIMAP.Port = this.ServerPort;
									connected = chilkatIMAP.Connect(this.Host);
									loggedIn = true;
									if (connected)
									{
										loggedIn = chilkatIMAP.Login(login, this.Password);
										chilkatIMAP.Disconnect();
									}
									if (!connected || !loggedIn)
									{
										buttons = MessageBoxButtons.OK;
										MessageBox.Show(StringResources.GetString(26425), this.messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
										this.ResetUi();
										return;
									}
								}
							}
							else
							{
								// For other values the message depends on OutputKind; for 29, 35
								// and 31 a process named by a resource string is also started once
								// the modal message box is closed.
								buttons = MessageBoxButtons.OK;

								if (this.OutputKind == 29 || this.OutputKind == 35)
								{
									text = StringResources.GetString(25233);
									MessageBox.Show(text, this.messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
									Process.Start(new ProcessStartInfo(StringResources.GetString(25699)));
								}
								else if (this.OutputKind == 31)
								{
									MessageBox.Show(StringResources.GetString(25798), this.messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
									Process.Start(StringResources.GetString(26304));
								}
								else if (this.OutputKind == 36 || this.OutputKind == 37 || this.OutputKind == 38)
								{
									MessageBox.Show(StringResources.GetString(26425), this.messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
								}
								this.ResetUi();
								return;
							}
						}
						else
						{
							this.UserName = login;
						}
					}
					catch (Exception)
					{
						buttons = MessageBoxButtons.OK;
						if (this.OutputKind == 29 || this.OutputKind == 35)
						{
							text = StringResources.GetString(25233);
							MessageBox.Show(text, this.messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
							Process.Start(new ProcessStartInfo(StringResources.GetString(25699)));
						}
						else if (this.OutputKind == 31)
						{
							MessageBox.Show(StringResources.GetString(25798), this.messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
							Process.Start(StringResources.GetString(26304));
						}
						else if (this.OutputKind == 36 || this.OutputKind == 37 || this.OutputKind == 38)
						{
							MessageBox.Show(StringResources.GetString(26425), this.messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
						}
						this.ResetUi();
						return;
					}
					// Reached only after a successful login on one of the tried hosts.
					this.StartConversion();
				}
				else
				{
					// text stays empty for an OutputKind outside the six listed values, so an
					// empty message box is shown.
					text = string.Empty;
					if (this.OutputKind == 29)
					{
						text = StringResources.GetString(24011);
					}
					else if (this.OutputKind == 31)
					{
						text = StringResources.GetString(24106);
					}
					else if (this.OutputKind == 35)
					{
						text = StringResources.GetString(24201);
					}
					else if (this.OutputKind == 36)
					{
						text = StringResources.GetString(24300);
					}
					else if (this.OutputKind == 37)
					{
						text = StringResources.GetString(24403);
					}
					else if (this.OutputKind == 38)
					{
						text = StringResources.GetString(24518);
					}

					buttons = MessageBoxButtons.OK;
					MessageBox.Show(text, this.messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
					this.ResetUi();
				}
			}
			catch (Exception)
			{
				text = StringResources.GetString(23938);
				buttons = MessageBoxButtons.OK;
				MessageBox.Show(text, this.messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
				this.ResetUi();
			}
		}


		/// <summary>
		/// Returns true when the folder named in outputPathBox already exists or was created on the
		/// server, possibly under a prefixed name, and false otherwise. Inside, result is inverted:
		/// true means the current attempt failed and another host or name should be tried.
		/// </summary>
		private bool TryCreateFolder()
		{
			MailBee.ImapMail.Imap imap = null;
			bool result = false;
			if (this.UserNameTextBox.Text.Trim() != string.Empty && this.PasswordTextBox.Text.Trim() != string.Empty)
			{
				string folderName = this.outputPathBox.Text;
				try
				{
					this.ShowStatusMessage(-1);
					// domain is appended to the login name only in the first attempt; it comes
					// from a resource string for OutputKind 29, 35 and 31 and is empty for the
					// rest.
					string domain = string.Empty;
					if (this.OutputKind == 29 || this.OutputKind == 35)
					{
						domain = StringResources.GetString(24755);
						this.Host = StringResources.GetString(24776);
						this.ServerPort = 993;
					}
					else if (this.OutputKind == 31)
					{
						domain = StringResources.GetString(24805);
						this.Host = StringResources.GetString(24826);
						this.ServerPort = 993;
					}
					else if (this.OutputKind == 36)
					{
						domain = "";
						this.Host = StringResources.GetString(24865);
						this.ServerPort = 993;
					}
					else if (this.OutputKind == 37)
					{
						domain = "";
						this.Host = StringResources.GetString(24922);
						this.ServerPort = 993;
					}
					else if (this.OutputKind == 38)
					{
						if (this.HostTextBox.Text.Trim() == string.Empty || this.PortTextBox.Text.Trim() == string.Empty)
						{
							string text;
							if (this.HostTextBox.Text.Trim() == string.Empty)
							{
								text = StringResources.GetString(24985);
							}
							else
							{
								text = StringResources.GetString(25042);
							}
							MessageBox.Show(text, this.messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							this.ResetUi();
							return false;
						}
						domain = "";
						this.Host = this.HostTextBox.Text;
						int.TryParse(this.PortTextBox.Text, out this.ServerPort);
					}

					this.UserName = this.UserNameTextBox.Text;
					this.Password = this.PasswordTextBox.Text;
					string login = this.UserName;

					imap = new MailBee.ImapMail.Imap();
					try
					{
						// Debug logging writes to a file under reportFolderPath capped at 5242880
						// bytes (5 MB). Exceptions while setting it up are ignored so that logging
						// cannot stop the folder check.
						if (this.DebugLogging)
						{
							imap.Log.Enabled = true;
							imap.Log.Filename = this.reportFolderPath + StringResources.GetString(26711);
							imap.Log.MaxSize = 5242880;
						}
					}
					catch
					{
					}

					if (imap.Connect(this.Host, this.ServerPort))
					{
						bool flag = false;
						// Contains with an empty domain is always true, so for 36, 37 and 38 the
						// login is used as typed. For example, with domain "@x" the name "bob"
						// logs in as "bob@x", while "Bob@X" is used unchanged.
						if (this.UserName.ToLower().Trim().Contains(domain))
						{
							flag = imap.Login(login, this.Password);
						}
						else
						{
							flag = imap.Login(login + domain, this.Password);
							login += domain;
						}
						if (flag)
						{
							// A folder is created only when DownloadFolders finds none with the
							// name. If CreateFolder fails, or succeeds but the folder still isn't
							// listed, the name is retried with a resource prefix; only a success
							// with the prefixed name updates the output path text and sets
							// FolderCreated.
							imap.SelectFolder(StringResources.GetString(26728));

							MailBee.ImapMail.FolderCollection existingFolders = imap.DownloadFolders(false, null, folderName);
							if (existingFolders.Count == 0)
							{
								if (!imap.CreateFolder(folderName))
								{
									result = true;
								}
								else
								{
									existingFolders = imap.DownloadFolders(false, null, folderName);
									if (existingFolders.Count == 0)
									{
										result = true;
									}
								}
								if (result)
								{
									folderName = StringResources.GetString(26739) + folderName;
									if (imap.CreateFolder(folderName))
									{
										result = false;
										this.SetOutputPathText(folderName);
										this.FolderCreated = true;
									}
								}
							}
							// On success UserName keeps the login actually used, including any
							// appended domain.
							if (!result)
							{
								this.UserName = login;
							}
						}
						else
						{
							result = true;
						}
						imap.Disconnect();
					}
					else
					{
						result = true;
					}
				}
				catch (Exception)
				{
					result = true;
					try
					{
						folderName = StringResources.GetString(26739) + folderName;
						if (imap.CreateFolder(folderName))
						{
							result = false;
							this.SetOutputPathText(folderName);
							this.FolderCreated = true;
						}
					}
					catch
					{
					}
				}
				// A failed first attempt is retried with a fresh Imap object, the unprefixed
				// folder name and UserName as the login. OutputKind 36 and 37 switch to other
				// resource hosts, and other values retry the same host.
				if (result)
				{
					if (this.OutputKind == 36)
					{
						this.Host = StringResources.GetString(26752);
						this.ServerPort = 993;
					}
					else if (this.OutputKind == 37)
					{
						this.Host = StringResources.GetString(25107);
						this.ServerPort = 993;
					}
					// result is reset so the retry's own outcome decides the return value; the
					// folder logic below follows the same steps as the first attempt.
					result = false;
					try
					{
						folderName = this.outputPathBox.Text;
						imap = new MailBee.ImapMail.Imap();
						if (imap.Connect(this.Host, this.ServerPort))
						{
							bool flag = false;
							flag = imap.Login(this.UserName, this.Password);
							if (flag)
							{
								imap.SelectFolder(StringResources.GetString(26728));
								MailBee.ImapMail.FolderCollection existingFolders = imap.DownloadFolders(false, null, folderName);
								if (existingFolders.Count == 0)
								{
									if (!imap.CreateFolder(folderName))
									{
										result = true;
									}
									else
									{
										existingFolders = imap.DownloadFolders(false, null, folderName);
										if (existingFolders.Count == 0)
										{
											result = true;
										}
									}
									if (result)
									{
										folderName = StringResources.GetString(26739) + folderName;
										if (imap.CreateFolder(folderName))
										{
											result = false;
											this.SetOutputPathText(folderName);
											this.FolderCreated = true;
										}
									}
								}
							}
							else
							{
								result = true;
							}
							imap.Disconnect();
						}
						else
						{
							result = true;
						}
					}
					catch
					{
						result = true;
					}
				}
				// Only OutputKind 37 gets a third host, tried in the same way.
				if (result && this.OutputKind == 37)
				{
					this.Host = StringResources.GetString(25170);
					this.ServerPort = 993;
					result = false;
					try
					{
						folderName = this.outputPathBox.Text;
						imap = new MailBee.ImapMail.Imap();
						if (imap.Connect(this.Host, this.ServerPort))
						{
							bool flag = false;
							flag = imap.Login(this.UserName, this.Password);
							if (flag)
							{
								imap.SelectFolder(StringResources.GetString(26728));
								MailBee.ImapMail.FolderCollection existingFolders = imap.DownloadFolders(false, null, folderName);
								if (existingFolders.Count == 0)
								{
									if (!imap.CreateFolder(folderName))
									{
										result = true;
									}
									else
									{
										existingFolders = imap.DownloadFolders(false, null, folderName);
										if (existingFolders.Count == 0)
										{
											result = true;
										}
									}
									if (result)
									{
										folderName = StringResources.GetString(26739) + folderName;
										if (imap.CreateFolder(folderName))
										{
											result = false;
											this.SetOutputPathText(folderName);
											this.FolderCreated = true;
										}
									}
								}
							}
							else
							{
								result = true;
							}
							imap.Disconnect();
						}
						else
						{
							result = true;
						}
					}
					catch
					{
						result = true;
					}
				}
				// At this point result is true only when every attempt failed.
				if (result)
				{
					return false;
				}
				return true;
			}
			else
			{
				// Blank credentials show the same per-OutputKind prompt as ChilkatImapOption and
				// return false; an unlisted OutputKind shows an empty message.
				string text = string.Empty;
				if (this.OutputKind == 29)
				{
					text = StringResources.GetString(24011);
				}
				else if (this.OutputKind == 31)
				{
					text = StringResources.GetString(24106);
				}
				else if (this.OutputKind == 35)
				{
					text = StringResources.GetString(24201);
				}
				else if (this.OutputKind == 36)
				{
					text = StringResources.GetString(24300);
				}
				else if (this.OutputKind == 37)
				{
					text = StringResources.GetString(24403);
				}
				else if (this.OutputKind == 38)
				{
					text = StringResources.GetString(24518);
				}
				MessageBoxButtons buttons = MessageBoxButtons.OK;
				MessageBox.Show(text, this.messageBoxTitle, buttons, MessageBoxIcon.Exclamation);
				this.ResetUi();
			}
			return false;
		}
	}
}
