/*
 * Defines the service that manages one doctor's prescriptions for one patient. It keeps the
 * current list behind a filter, tracks busy and unsaved state, and creates and adds prescriptions.
 * It also loads reference data, validates, produces documents and sends codes. Every remote
 * operation returns void and reports later through OperationCompleteCallBack, so results arrive
 * only in the callback. Each pair of overloads differs only by a userState object, which the
 * callback also receives, so a caller can tell its own concurrent requests apart.
 */
using System;
using System.Collections.Generic;

namespace Nordator.Utilities
{
public interface IPrescriptionProvider //Gestao de prescricoes
{
    /// <summary>
    /// IsBusy, DisableAutoBusy and CurrentOperation all have setters, so both the service and its
    /// callers can mark and describe work in progress.
    /// </summary>
    bool IsBusy { get; set; }
    bool DisableAutoBusy { get; set; }
    string CurrentOperation { get; set; }
    bool IsDirty { get; set; }

    string NumCertificado { get; }
    /// <summary>
    /// A filter is a test on one prescription that returns true to keep it, and
    /// UnfilteredPrescricoes sits beside Prescricoes for callers that need every entry.
    /// </summary>
    Predicate<IPrescription> CurrentFilter { get; set; }
    bool EscolherAlternativasAuto { get; }
	string ColumnOrder { get; set; }
    IMedico Medico { get; }
    IPaciente Paciente { get; }
    IEnumerable<IPrescription> Prescricoes { get; }
    IEnumerable<IPrescription> UnfilteredPrescricoes { get; }

    void ClearPrescricoesActivas();
    /// <summary>
    /// The medicine type is a byte, the underlying type of eTipoMedicamento, so callers pass a cast
    /// enum value. The default of renovavel is compiled into each caller, so changing it means
    /// recompiling them.
    /// </summary>
    IPrescription CreatePrescricao(byte tipoMedicamentoID, bool renovavel = false);
    void AddPrescricao(IPrescription prescricao);
    void ShowDocuments(IEnumerable<IDocumento> docs, EventHandler reloadEvent);

    /// <summary>
    /// Results are keyed by string with a ValidationSeverity for each key, so one call can report
    /// several warnings and errors for the listed prescription ids.
    /// </summary>
    void ValidarPrescricoesAsync(List<int> prescricoes, OperationCompleteCallBack<Dictionary<string, ValidationSeverity>> OnOperationComplete);
    void ValidarPrescricoesAsync(List<int> prescricoes, OperationCompleteCallBack<Dictionary<string, ValidationSeverity>> OnOperationComplete, object userState);
    /// <summary>
    /// The documents produced here have the IDocumento type that ShowDocuments accepts.
    /// </summary>
    void GerarReceitasAsync(List<int> prescricoes, OperationCompleteCallBack<IEnumerable<IDocumento>> OnOperationComplete);
    void GerarReceitasAsync(List<int> prescricoes, OperationCompleteCallBack<IEnumerable<IDocumento>> OnOperationComplete, object userState);
    void GetMedicosAsync(OperationCompleteCallBack<IEnumerable<IMedico>> OnOperationComplete);
    void GetMedicosAsync(OperationCompleteCallBack<IEnumerable<IMedico>> OnOperationComplete, object userState);
    void GetMotivosAnulacaoAsync(OperationCompleteCallBack<IEnumerable<ICodigoGenerico>> OnOperationComplete);
    void GetMotivosAnulacaoAsync(OperationCompleteCallBack<IEnumerable<ICodigoGenerico>> OnOperationComplete, object userState);
    void GetMotivosPrescricaoNomeComercialAsync(OperationCompleteCallBack<IEnumerable<ICodigoGenerico>> OnOperationComplete);
    void GetMotivosPrescricaoNomeComercialAsync(OperationCompleteCallBack<IEnumerable<ICodigoGenerico>> OnOperationComplete, object userState);
    void GetPatologiasAsync(OperationCompleteCallBack<IEnumerable<IPatologia>> OnOperationComplete);
    void GetPatologiasAsync(OperationCompleteCallBack<IEnumerable<IPatologia>> OnOperationComplete, object userState);
    /// <summary>
    /// The three id lists are separate arguments of the same type, so passing them in the wrong
    /// order still compiles.
    /// </summary>
    void GetDiplomasComparticipacaoMaxAsync(List<int> embalagens, List<int> cnpems, List<int> patologias, OperationCompleteCallBack<IEnumerable<IDiploma>> OnOperationComplete);
    void GetDiplomasComparticipacaoMaxAsync(List<int> embalagens, List<int> cnpems, List<int> patologias, OperationCompleteCallBack<IEnumerable<IDiploma>> OnOperationComplete, object userState);
    void GetGruposProdutoAsync(OperationCompleteCallBack<IEnumerable<IGrupoProduto>> OnOperationComplete);
    void GetGruposProdutoAsync(OperationCompleteCallBack<IEnumerable<IGrupoProduto>> OnOperationComplete, object userState);
    /// <summary>
    /// Many string and bool arguments sit side by side here. Swapping two of them, such as the
    /// three trailing flags, compiles without warning, so named arguments are the safer way to call
    /// this.
    /// </summary>
    void GetEmbalagensAsync(eTipoMedicamento tipoMedicamento, eTipoTratamento tipoTratamento, string nomeComercial, string embalagem, string laboratorio, string principioActivo, string formaFarmaceutica, string dosagens, int? grupoProdutoID, bool onlyComparticipados, bool isRegimeEspecial, bool isCNPRP, OperationCompleteCallBack<IEnumerable<IEmbalagem>> OnOperationComplete);
    void GetEmbalagensAsync(eTipoMedicamento tipoMedicamento, eTipoTratamento tipoTratamento, string nomeComercial, string embalagem, string laboratorio, string principioActivo, string formaFarmaceutica, string dosagens, int? grupoProdutoID, bool onlyComparticipados, bool isRegimeEspecial, bool isCNPRP, OperationCompleteCallBack<IEnumerable<IEmbalagem>> OnOperationComplete, object userState);
    void GetEmbalagemAsync(int embalagemID, bool isRegimeEspecial, bool isCNPRP, OperationCompleteCallBack<IEnumerable<IEmbalagem>> OnOperationComplete);
    void GetEmbalagemAsync(int embalagemID, bool isRegimeEspecial, bool isCNPRP, OperationCompleteCallBack<IEnumerable<IEmbalagem>> OnOperationComplete, object userState);
    /// <summary>
    /// numUnidadesEmbalagem is a plain double while IPrescriptionDetail.NumUnidadesEmbalagem is
    /// nullable, so callers must decide what to pass when it has no value.
    /// </summary>
    void GetEmbalagemByCNPEMAsync(int CNPEM, int principioActivoID, double numUnidadesEmbalagem, bool isRegimeEspecial, bool isCNPRP, OperationCompleteCallBack<IEnumerable<IEmbalagem>> OnOperationComplete);
    void GetEmbalagemByCNPEMAsync(int CNPEM, int principioActivoID, double numUnidadesEmbalagem, bool isRegimeEspecial, bool isCNPRP, OperationCompleteCallBack<IEnumerable<IEmbalagem>> OnOperationComplete, object userState);
    void GetMedicamentosAsync(eTipoMedicamento tipoMedicamento, OperationCompleteCallBack<IEnumerable<string>> OnOperationComplete);
    void GetMedicamentosAsync(eTipoMedicamento tipoMedicamento, OperationCompleteCallBack<IEnumerable<string>> OnOperationComplete, object userState);
    void GetPosologiasAsync(OperationCompleteCallBack<IEnumerable<string>> OnOperationComplete);
    void GetPosologiasAsync(OperationCompleteCallBack<IEnumerable<string>> OnOperationComplete, object userState);
    /// <summary>
    /// The result maps an int key to a string for each requested prescription.
    /// </summary>
    void GetReceitasXMLAsync(List<int> prescricoes, OperationCompleteCallBack<Dictionary<int, string>> OnOperationComplete);
    void GetReceitasXMLAsync(List<int> prescricoes, OperationCompleteCallBack<Dictionary<int, string>> OnOperationComplete, object userState);
    /// <summary>
    /// The callback receives only a bool, so a caller learns success or failure but no detail.
    /// </summary>
    void SendCodigosByEmail(string email, IEnumerable<int> lstPrescricoesID, OperationCompleteCallBack<bool> OnOperationComplete);
    void SendCodigosByEmail(string email, IEnumerable<int> lstPrescricoesID, OperationCompleteCallBack<bool> OnOperationComplete, object userState);
    void SendCodigosBySMS(IEnumerable<int> lstPrescricoesID, OperationCompleteCallBack<bool> OnOperationComplete);
    void SendCodigosBySMS(IEnumerable<int> lstPrescricoesID, OperationCompleteCallBack<bool> OnOperationComplete, object userState);
}
/// <summary>
/// A parameterless function that returns a T, the same T that OperationCompleteCallBack&lt;T&gt;
/// later receives.
/// </summary>
public delegate T OperationDelegate<T>();

/// <summary>
/// Warning is 0, so default(ValidationSeverity) and any unset field read as Warning, not Error.
/// </summary>
public enum ValidationSeverity
{
    Warning = 0,
    Error = 1
}
}
