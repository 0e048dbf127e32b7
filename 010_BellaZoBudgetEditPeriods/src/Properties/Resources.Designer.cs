namespace BellaZo.Budget.EditPeriods.Properties {
    /// <summary>
    ///   Um tipo de recurso fortemente tipado para pesquisar cadeias de caracteres localizadas etc.
    /// </summary>
    // Essa classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // através de uma ferramenta como ResGen ou Visual Studio.
    // Para adicionar ou remover um membro, edite o arquivo .ResX e execute ResGen novamente
    // com a opção /str, ou recrie o projeto do VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Retorna a instância de ResourceManager armazenada em cache usada por essa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BellaZo.Budget.EditPeriods.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Substitui a propriedade CurrentUICulture do thread atual para todas as
        ///   pesquisas de recursos que usam esta classe de recurso fortemente tipado.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Escolha&lt;br&gt;os períodos
        ///desejados. .
        /// </summary>
        internal static string AccessCaption {
            get {
                return ResourceManager.GetString("AccessCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Ajustar os
        ///períodos de acordo com a próxima data. .
        /// </summary>
        internal static string AccessCaptionAdjustPeriods {
            get {
                return ResourceManager.GetString("AccessCaptionAdjustPeriods", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Possibilita a definição dos
        ///períodos desejados. .
        /// </summary>
        internal static string AccessDescription {
            get {
                return ResourceManager.GetString("AccessDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Possibilita o ajustamento dos períodos
        ///de acordo com a primeira data informada, facilitando na mudança
        ///de ano. .
        /// </summary>
        internal static string AccessDescriptionAdjustPeriods {
            get {
                return ResourceManager.GetString("AccessDescriptionAdjustPeriods", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Períodos
        ///.
        /// </summary>
        internal static string Caption {
            get {
                return ResourceManager.GetString("Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Definição de períodos.
        /// </summary>
        internal static string MessageCaptionAdjustPeriods {
            get {
                return ResourceManager.GetString("MessageCaptionAdjustPeriods", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Foram ajustados os períodos, sendo o primeiro período
        ///iniciado em {0:d}. .
        /// </summary>
        internal static string MessageTextAdjustPeriods {
            get {
                return ResourceManager.GetString("MessageTextAdjustPeriods", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Foram compactados {0:n0} períodos,
        ///com início em {1} e fim em {2}. .
        /// </summary>
        internal static string MessageTextCompressPeriods {
            get {
                return ResourceManager.GetString("MessageTextCompressPeriods", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Foram expandidas , {0:n0} meses no período {1}. Assim sendo,
        ///foram criados {2:n0} períodos e {3:n0} limites a cada período, com
        ///início em {4:dd/MM/yyyy}. .
        /// </summary>
        internal static string MessageTextExpandPeriod {
            get {
                return ResourceManager.GetString("MessageTextExpandPeriod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a &lt;html&gt;&lt;p&gt;Este comando realiza a compactação de {0:n0} períodos.&lt;/p&gt;&lt;p&gt;Assim sendo, os períodos de atual data até {2} serão
        ///substituidos por um único período, iniciado em {1} e encerrado
        ///em {2}.&lt;/p&gt;&lt;p&gt;&lt;b&gt;{3}&lt;/b&gt;.&lt;/p&gt;&lt;p&gt;Continuamos?&lt;/p&gt;&lt;/html&gt; .
        /// </summary>
        internal static string QuestionTextCompressPeriods {
            get {
                return ResourceManager.GetString("QuestionTextCompressPeriods", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a &lt;html&gt;&lt;p&gt;Este comando realiza a expansão do período {0} em {1:n0} meses.&lt;/p&gt;&lt;p&gt;Assim sendo, o período {0} será substituido por períodos
        ///distintos, um para cada mês.&lt;/p&gt;&lt;p&gt;Além disso, será preciso criar os limites para todos os consumidores.&lt;/p&gt;&lt;p&gt;
        ///&lt;b&gt;Esse comando pode demorar, sendo apenas executado após como último recurso para a ampliação de um novo ano.&lt;/b&gt;
        ///Considera [rest of string was truncated]&quot;; .
        /// </summary>
        internal static string QuestionTextExpandPeriod {
            get {
                return ResourceManager.GetString("QuestionTextExpandPeriod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Algumas alterações nos períodos e nos limites .
        /// </summary>
        internal static string SaveActionName {
            get {
                return ResourceManager.GetString("SaveActionName", resourceCulture);
            }
        }
    }
}
