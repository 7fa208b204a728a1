// MBA specializations (Academics_mbaspecializations): the PG programme lists, and the specializations
// of each MBA elective area, added, edited (name and order) and deleted.
function _onBodyLoad() {
    _ShowData('MBA');
}

// MTECH, MBA or MCA: shows that programme's lists (for MBA also the elective areas to maintain).
function _ShowData(course) {
    $('#BEdiv, #TECHdiv, #CStdiv, #BIOdiv, #MBAdiv').hide();
    if (course == 'MTECH') $('#TECHdiv').show();
    else if (course == 'MCA') $('#CStdiv').show();
    else $('#BEdiv, #MBAdiv').show();
    ResizeIFrame();
    return false;
}

function _fillSpecializations(select) {
    _onCancelClick();
    $('#divSpecializations').html('');
    if (select.value == '0') { $('#tblEntry').hide(); ResizeIFrame(); return; }
    var res = Academics_mbaspecializations.ShowSpecializations(select.value);
    if (res.error != null) { alert(res.error.Message); return; }
    $('#divSpecializations').html(res.value == '' ? "<span class='style24'>No specializations yet</span>" : res.value);
    $('#tblEntry').show();
    ResizeIFrame();
}

// Row i of tblDetails into the entry fields; the span's title is the serial number.
function _onEditClick(i, span) {
    var cells = document.getElementById('tblDetails').rows[i].cells;
    $('#hdnSerialNo').val(span.title);
    $('#txtSequenceId').val($(cells[0]).text());
    $('#txtSpecialization').val($(cells[1]).text());
}

function _onCancelClick() {
    $('#hdnSerialNo').val('0');
    $('#txtSequenceId').val('');
    $('#txtSpecialization').val('');
}

function _onSaveClick() {
    var err = '';
    if ($.trim($('#txtSpecialization').val()) == '') err += '* Enter the specialization\n';
    if (!/^\d+$/.test($.trim($('#txtSequenceId').val()))) err += '* Enter the sequence number\n';
    if (err != '') { alert(err); return; }
    var res = Academics_mbaspecializations.SaveSpecialization($('#hdnSerialNo').val(), $.trim($('#txtSpecialization').val()),
        $('#ddlElective').val(), $.trim($('#txtSequenceId').val()));
    if (res.error != null) { alert(res.error.Message); return; }
    if (res.value != '') { alert(res.value); return; }
    _fillSpecializations(document.getElementById('ddlElective'));
}

function _onDeleteClick(serialNo) {
    if (!confirm('Delete this specialization?')) return;
    var res = Academics_mbaspecializations.DeleteSpecialization(serialNo);
    if (res.error != null) { alert(res.error.Message); return; }
    if (res.value != '') { alert(res.value); return; }
    _fillSpecializations(document.getElementById('ddlElective'));
}
