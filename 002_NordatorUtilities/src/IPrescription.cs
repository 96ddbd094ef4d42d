/*
 * Contract with settable record data, get-only summary values and a Details sequence, plus Gravar,
 * Anular and the methods that add, look up and remove detail lines.
 */
using System;
using System.Collections.Generic;

namespace Nordator.Utilities
{
    public interface IPrescription
    {
        int? PrescricaoId { get; set; }
        byte TipoMedicamentoID { get; set; }
        int? ResponsavelId { get; set; }
        int? ExternalReferenciaID { get; set; }
        int? PacienteID { get; set; }
        DateTime? Data { get; set; }
        int? MotivoAnulacaoID { get; set; }
        /// <summary>
        /// A raw byte EstadoId and an eEstadoPrescricao? Estado are both settable, as are
        /// EstadoAnuladoId and EstadoAnulado, and the contract leaves keeping each pair consistent
        /// to the implementation.
        /// </summary>
        byte? EstadoId { get; set; }
        byte? EstadoAnuladoId { get; set; }
        eEstadoPrescricao? Estado { get; set; }
        eEstadoPrescricao? EstadoAnulado { get; set; }
        bool Desactiva { get; set; }
        bool Renovavel { get; set; }
        byte? NumVias { get; set; }
        string IdentificacaoACSS { get; set; }
        string NumReceita { get; set; }
        string Erros { get; set; }
        string GeneratedXML { get; set; }
        string Assinatura { get; set; }
        eTipoMedicamento TipoMedicamento { get; set; }

        // used for displaying estado in forms (i.e. in DataViws)
        eEstadoGeralPrescricao EstadoGeralPrescricao { get; }
        /// <summary>
        /// EstadoGeralPrescricaoId is the get-only integer exposed alongside the enum above.
        /// </summary>
        int EstadoGeralPrescricaoId { get; }

        
        List<int> Patologias { get; set; }
        string Descricao { get; }
        int QuantidadeTotal { get; }
        bool PodeAnular { get; }

        IEnumerable<IPrescriptionDetail> Details { get; }
        #region Methods that shuld be similar for presentational purposes when binding grids

        void Gravar();
        /// <summary>
        /// Anular takes codigoAnulacaoID together with a tokenAutenticacao string.
        /// </summary>
        void Anular(int codigoAnulacaoID, string tokenAutenticacao);
        bool ContemEmbalagem(int embalagemID);
        IPrescriptionDetail AddDetalhe(IPrescriptionDetail detalhe);
        /// <summary>
        /// The three AddDetalhe overloads take an existing detail, an IEmbalagem with a byte
        /// quantity and an optional motivoID that defaults to null, or a quantity with an
        /// eTipoMedicamento, and each returns an IPrescriptionDetail.
        /// </summary>
        IPrescriptionDetail AddDetalhe(IEmbalagem embalagem, byte quantidade, int? motivoID = null);
        IPrescriptionDetail AddDetalhe(byte quantidade, eTipoMedicamento tipoMedicamento);
        void RemoveDetalhe(IPrescriptionDetail detalhe);

        #endregion
    }
}
