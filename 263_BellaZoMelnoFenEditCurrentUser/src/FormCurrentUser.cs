/*
 * A dialog for editing the surname and forename of an existing User, with the login shown but not
 * editable. Set stores the user and copies its fields into the embedded ControlUser. Each Changed
 * event from that control re-runs UpdateCanAccept, which compares the control's current values
 * with the stored user to choose the accept state and status message. Until Set is called,
 * IsModified reports false.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using BellaZo.MelnoFen.Lib;

using BellaZo.MelnoFen.EditCurrentUser.Properties;

namespace BellaZo.MelnoFen.EditCurrentUser
{
  public class FormCurrentUser : FormDialog
  {
    private                             User                 _user;
    private                             IContainer           components;
    private                             ControlUser          _controlUser;

    public                                                   FormCurrentUser()
                                        {
                                          InitializeComponent();

                                          _controlUser.Changed     += _controlUser_Changed;
                                        }
    /// <summary>
    /// Only surname and forename are compared; login is left out because the designer makes it
    /// read-only in the control. With no user stored, the form never counts as modified.
    /// </summary>
    private                             Boolean              IsModified
                                        {
                                          get                { if( _user == null ) return false;

                                                               return (_user.SurName  != UserSurName)  ||
                                                                      (_user.ForeName != UserForeName);
                                                             }
                                        }
    public                              String               UserForeName
                                        {
                                          get                { return _controlUser.UserForeName; }
                                        }
    public                              String               UserLogin
                                        {
                                          get                { return _controlUser.UserLogin; }
                                        }
    public                              String               UserSurName
                                        {
                                          get                { return _controlUser.UserSurName; }
                                        }

    /// <summary>
    /// The user is checked against null through Condition before it is stored, so Initialize can
    /// dereference it.
    /// </summary>
    public                              void                 Set( User user )
                                        {
                                          Condition.ArgumentIsNotNull( user, "user" );

                                          _user = user;

                                          Initialize();
                                        }

    /// <summary>
    /// The checks run in a fixed order and the first match wins: unchanged data blocks accept with
    /// an empty message, then a missing login, then a missing surname. For example, clearing a
    /// stored surname counts as a change, login is still filled, so the missing-surname status is
    /// shown. An empty forename never blocks accept.
    /// </summary>
    protected override                  void                 UpdateCanAccept()
                                        {
                                          if( ! IsModified )
                                            CanNotAccept( "" );
                                          else
                                          if( String.IsNullOrEmpty( _controlUser.UserLogin ) )
                                            CanNotAccept( Properties.Resources.StatusMissingLoginName );
                                          else
                                          if( String.IsNullOrEmpty( _controlUser.UserSurName ) )
                                            CanNotAccept( Properties.Resources.StatusMissingSureName );
                                          else
                                            CanAccept( Properties.Resources.StatusReady );
                                        }

    private                             void                 Initialize()
                                        {
                                          // The caption shows the user's string form in brackets
                                          // after the resource caption.
                                          Text               = Properties.Resources.FormCaption + " [" + _user + "]";

                                          _controlUser.UserLogin    = _user.Login;
                                          _controlUser.UserSurName  = _user.SurName;
                                          _controlUser.UserForeName = _user.ForeName;
                                        }

    /// <summary>
    /// Every edit in the control re-evaluates the accept state, so the status line follows each
    /// change.
    /// </summary>
    private                             void                 _controlUser_Changed( Object sender, EventArgs e )
                                        {
                                          UpdateCanAccept();
                                        }

    /// <summary>
    /// The designer container is disposed only on an explicit dispose, not during finalization.
    /// </summary>
    protected override                  void                 Dispose( Boolean disposing )
                                        {
                                          if( disposing && components != null )
                                            components.Dispose();

                                          base.Dispose( disposing );
                                        }

    #region Windows Form Designer generated code

    /// <summary>
    /// _panelContent and _panelButtons come from the FormDialog base. The user control fills the
    /// content panel, and its login is set read-only here.
    /// </summary>
    private                             void                 InitializeComponent()
                                        {
                                          this.components     = new System.ComponentModel.Container();
                                          this._controlUser   = new ControlUser();
                                          this._panelContent.SuspendLayout();
                                          this.SuspendLayout();
                                          // 
                                          // _panelButtons
                                          // 
                                          this._panelButtons.Location = new System.Drawing.Point( 0, 124 );
                                          this._panelButtons.Size     = new System.Drawing.Size( 424, 40 );
                                          // 
                                          // _panelContent
                                          // 
                                          this._panelContent.Controls.Add( this._controlUser );
                                          this._panelContent.Size     = new System.Drawing.Size( 424, 124 );
                                          // 
                                          // _controlUser
                                          // 
                                          this._controlUser.ContextMain = null;
                                          this._controlUser.DefaultContextMenuStrip = null;
                                          this._controlUser.Dock      = System.Windows.Forms.DockStyle.Fill;
                                          this._controlUser.Location  = new System.Drawing.Point( 8, 16 );
                                          this._controlUser.LoginReadOnly = true;
                                          this._controlUser.Name      = "_controlUser";
                                          this._controlUser.ReadOnly  = false;
                                          this._controlUser.Size      = new System.Drawing.Size( 408, 100 );
                                          this._controlUser.TabIndex  = 9;
                                          this._controlUser.UserForeName = "";
                                          this._controlUser.UserLogin = "";
                                          this._controlUser.UserSurName = "";
                                          // 
                                          // FormCurrentUser
                                          // 
                                          this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
                                          this.AutoScaleMode       = System.Windows.Forms.AutoScaleMode.Font;
                                          this.CanAcceptDialog = true;
                                          this.ClientSize          = new System.Drawing.Size( 424, 186 );
                                          this.Name                = "FormCurrentUser";
                                          this.Text                = "Benutzerdaten";
                                          this._panelContent.ResumeLayout( false );
                                          this.ResumeLayout( false );
                                        }

    #endregion        
  }
}
